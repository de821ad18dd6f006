/*
 * Localizes a menu once, when the object wakes, from the device's system language and, for
 * Spanish, from a country code kept in PlayerPrefs under "CountryCode". Each language branch swaps
 * the sprite names of five NGUI sprites to that language's artwork and fills six public message
 * strings. Most branches use literal strings, while Korean, Japanese, Thai and both Chinese
 * variants read their texts from TextAsset files under Resources. Unknown, and any language
 * without its own branch, fall back to the English set. Every branch assigns all six strings, so
 * values set in the inspector are overwritten.
 */
using UnityEngine;

public class languageSelector : MonoBehaviour
{
	/// <summary>
	/// All five sprites are written in every branch without a null check, so each must be assigned
	/// or Awake throws before finishing.
	/// </summary>
	public UISprite play;
	public UISprite howTo;
	public UISprite getTheBook;
	public UISprite tryTheApp;
	public UISprite buyTheBook;

	/// <summary>
	/// Message texts for other code to read. Their values only reflect the device language after
	/// Awake has run.
	/// </summary>
	public string pageSaved;
	public string samplePage;
	public string OK;
	public string error;
	public string internetError;
	public string dismiss;

	/// <summary>
	/// Stored country code, consulted only by the two Spanish branches.
	/// </summary>
	string country;

	/// <summary>
	/// Awake runs once when the object loads and before its Start, so the swapped sprites and texts
	/// are in place before the menu is first drawn.
	/// </summary>
	void Awake()
	{
		// If nothing is stored under this key, the value can't equal "ES", so a Spanish device
		// then takes the first Spanish branch.
		country = PlayerPrefs.GetString("CountryCode");

		// The else-if chain is checked top to bottom and only the first match runs. Most branches
		// call MakePixelPerfect after each sprite name change, which resizes the widget to the new
		// sprite's own pixel size, so artwork whose size differs between languages isn't squeezed
		// into the old size.
		if(Application.systemLanguage == SystemLanguage.Italian)
		{
			play.spriteName = "playIta";
			play.MakePixelPerfect();
			howTo.spriteName = "howIta";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getIta";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryIta";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyIta";
			buyTheBook.MakePixelPerfect();

			// Italian texts are literals, so changing their wording means editing this file rather
			// than a resource.
			pageSaved = "Pagina salvata";
			samplePage = "Nella tua galleria fotografica è stata salvata una pagina d’esempio. Stampala o guardala sullo schermo per provare l’app.";
			OK = "OK";
			error = "Errore!";
			internetError = "Controlla la tua connessione a Internet.";
			dismiss = "Chiudi";
		}
		else if(Application.systemLanguage == SystemLanguage.French)
		{
			play.spriteName = "playFr";
			play.MakePixelPerfect();
			howTo.spriteName = "howFr";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getFr";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryFr";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyFr";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Page sauvegardée";
			samplePage = "La page a été sauvegardée dans ta galerie de photos. Tu peux l’imprimer ou bien la regarder sur ton écran.";
			// French and Turkish are the only literal branches that translate OK; the others keep
			// "OK".
			OK = "D'accord";
			error = "Erreur!";
			internetError = "Vérifie que ta connection Internet fonctionne bien.";
			dismiss = "Fermer";
		}

		else if(Application.systemLanguage == SystemLanguage.Turkish)
		{
			play.spriteName = "playTurk";
			play.MakePixelPerfect();
			howTo.spriteName = "howTurk";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getTurk";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryTurk";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyTurk";
			buyTheBook.MakePixelPerfect();
			
			// Non-ASCII characters in these literals come through only if the source file is
			// compiled with its proper encoding.
			pageSaved = "Kaydedilmiş Sayfa";
			samplePage = "Örnek sayfa, fotoğraf kütüphanenize kaydedilmiştir. Yazıcınızdan sayfanın çıktısını alabilir ya da uygulamayı denemek üzere ekran üzerinde görüntüleyebilirsiniz.";
			OK = "Tamam";
			error = "Hata!";
			internetError = "Lütfen İnternet bağlantınızı kontrol edin.";
			dismiss = "Kapalı";
		}

		else if(Application.systemLanguage == SystemLanguage.Korean)
		{
			play.spriteName = "playKor";
			play.MakePixelPerfect();
			howTo.spriteName = "howKor";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getKor";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryKor";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyKor";
			buyTheBook.MakePixelPerfect();

			// Korean texts come from TextAsset files under a Resources folder, addressed by path
			// without extension. The direct cast accepts a null result, so a missing file only
			// fails later, when its text is read.
			TextAsset pageSavedKR = (TextAsset)Resources.Load("KR/pagesavedkr", typeof(TextAsset));
			TextAsset samplePageKR = (TextAsset)Resources.Load("KR/samplepagekr", typeof(TextAsset));
			TextAsset okKR = (TextAsset)Resources.Load("KR/okkr", typeof(TextAsset));
			TextAsset errorKR = (TextAsset)Resources.Load("KR/errorkr", typeof(TextAsset));
			TextAsset interneterrorKR = (TextAsset)Resources.Load("KR/interneterrorkr", typeof(TextAsset));
			TextAsset dismissKR = (TextAsset)Resources.Load("KR/dismisskr", typeof(TextAsset));
			
			// The assignments run only after all six loads. A single missing file therefore throws
			// here and stops Awake before that text and the ones after it are stored, while the
			// sprite names above have already changed.
			pageSaved = pageSavedKR.text;
			samplePage = samplePageKR.text;
			OK = okKR.text;
			error = errorKR.text;
			internetError = interneterrorKR.text;
			dismiss = dismissKR.text;
		}

		else if(Application.systemLanguage == SystemLanguage.Spanish && country != "ES")
		{
			// Spanish is split by the stored country. A code such as "MX", or no code at all,
			// lands here, while "ES" goes to the next branch. The two conditions exclude each
			// other, so their order doesn't matter.
			play.spriteName = "playSpa";
			play.MakePixelPerfect();
			howTo.spriteName = "howSpa";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getSpa";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "trySpa";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buySpa";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Página Guardada";
			samplePage = "Una página de ejemplo ha sido guardada en tu biblioteca fotográfica. Imprímela y obsérvala con tu pantalla para probar la aplicacion.";
			OK = "OK";
			error = "¡Error!";
			internetError = "Por favor, verifica tu conexión a Internet";
			dismiss = "Concluir";
		}

		else if(Application.systemLanguage == SystemLanguage.Spanish && country == "ES")
		{
			// This branch sets sprite names without MakePixelPerfect, so each widget keeps its
			// existing size with the new sprite.
			play.spriteName = "playES";
			howTo.spriteName = "howES";
			getTheBook.spriteName = "getES";
			tryTheApp.spriteName = "tryES";
			buyTheBook.spriteName = "buyES";

			pageSaved = "Página guardada";
			samplePage = "La página de prueba se ha guardado en tu archivo de imágenes. Imprímela o visualízala en la pantalla para probar la aplicación.";
			OK = "OK";
			error = "¡Error!";
			internetError = "Por favor comprueba tu conexión a internet.";
			dismiss = "Descartar";
		}

		else if(Application.systemLanguage == SystemLanguage.Finnish)
		{
			// Finnish follows the literal pattern: five sprite swaps, each followed by a resize,
			// then six literal strings.
			play.spriteName = "playFin";
			play.MakePixelPerfect();
			howTo.spriteName = "howFin";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getFin";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryFin";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyFin";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Sivu tallennettu";
			samplePage = "Testisivu on tallennettu kuvakirjastoosi (photo library). Tulosta se tai avaa ruudulle ja kokeile sovellusta."; 
			OK = "OK";
			error = "Virhe!";
			internetError = "Tarkista, että verkkoyhteys toimii.";
			dismiss = "piilota";
		}

		else if(Application.systemLanguage == SystemLanguage.Dutch)
		{
			// Like every literal branch, Dutch loads nothing from Resources, so it depends only on
			// the five sprite names existing for the sprites.
			play.spriteName = "playDutch";
			play.MakePixelPerfect();
			howTo.spriteName = "howDutch";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getDutch";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryDutch";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyDutch";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Pagina opgeslagen";
			samplePage = "Een voorbeeldpagina is opgeslagen in je beeldbibliotheek. Je kunt hem afdrukken of op je beeldscherm bekijken om de app uit te proberen.";
			OK = "OK";
			error = "Foutmelding!";
			internetError = "Controleer je internetverbinding.";
			dismiss = "Annuleren";
		}

		else if(Application.systemLanguage == SystemLanguage.Japanese)
		{
			play.spriteName = "playJap";
			play.MakePixelPerfect();
			howTo.spriteName = "howJap";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getJap";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryJap";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyJap";
			buyTheBook.MakePixelPerfect();

			// Japanese loads five text files. OK has no file and is set to the literal "OK" below,
			// so only these five assets must exist under JP.
			TextAsset pageSavedJP = (TextAsset)Resources.Load("JP/pagesavedjp", typeof(TextAsset));
			TextAsset samplePageJP = (TextAsset)Resources.Load("JP/samplepagejp", typeof(TextAsset));
			TextAsset errorJP = (TextAsset)Resources.Load("JP/errorjp", typeof(TextAsset));
			TextAsset interneterrorJP = (TextAsset)Resources.Load("JP/interneterrorjp", typeof(TextAsset));
			TextAsset dismissJP = (TextAsset)Resources.Load("JP/dismissjp", typeof(TextAsset));
			
			pageSaved = pageSavedJP.text;
			samplePage = samplePageJP.text;
			OK = "OK";
			error = errorJP.text;
			internetError = interneterrorJP.text;
			dismiss = dismissJP.text;
		}

		else if(Application.systemLanguage == SystemLanguage.Czech)
		{
			play.spriteName = "playCzech";
			play.MakePixelPerfect();
			howTo.spriteName = "howCzech";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getCzech";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryCzech";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyCzech";
			buyTheBook.MakePixelPerfect();

			// Czech and Slovak use identical pageSaved and error strings, but as separate
			// literals, so editing one branch leaves the other unchanged.
			pageSaved = "Uložená stránka";
			samplePage = "Do knihovny fotografií byla uložena ukázková stránka. Jestli si chceš aplikaci vyzkoušet, vytiskni ji nebo ji zobraz na obrazovce.";
			OK = "OK";
			error = "Chyba!";
			internetError = "Zkontroluj prosím připojení k internetu.";
			dismiss = "Zavřít";
		}

		else if(Application.systemLanguage == SystemLanguage.Slovak)
		{
			play.spriteName = "playSlov";
			play.MakePixelPerfect();
			howTo.spriteName = "howSlov";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getSlov";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "trySlov";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buySlov";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Uložená stránka";
			samplePage = "Vzorová stránka bola uložená do knižnice fotografií. Ak chcete aplikáciu vyskúšať, stránku vytlačte alebo ju zobrazte na obrazovke.";
			OK = "OK";
			error = "Chyba!";
			internetError = "Skontrolujte nastavenie pripojenia k internetu.";
			dismiss = "Zavrieť";
		}

		else if(Application.systemLanguage == SystemLanguage.Thai)
		{
			play.spriteName = "playThai";
			play.MakePixelPerfect();
			howTo.spriteName = "howThai";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getThai";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryThai";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyThai";
			buyTheBook.MakePixelPerfect();

			// Thai reads all six texts, including OK, from files under TH, so all six must exist.
			TextAsset pageSavedTH = (TextAsset)Resources.Load("TH/pagesavedth", typeof(TextAsset));
			TextAsset samplePageTH = (TextAsset)Resources.Load("TH/samplepageth", typeof(TextAsset));
			TextAsset okTH = (TextAsset)Resources.Load("TH/okth", typeof(TextAsset));
			TextAsset errorTH = (TextAsset)Resources.Load("TH/errorth", typeof(TextAsset));
			TextAsset interneterrorTH = (TextAsset)Resources.Load("TH/interneterrorth", typeof(TextAsset));
			TextAsset dismissTH = (TextAsset)Resources.Load("TH/dismissth", typeof(TextAsset));
			
			pageSaved = pageSavedTH.text;
			samplePage = samplePageTH.text;
			OK = okTH.text;
			error = errorTH.text;
			internetError = interneterrorTH.text;
			dismiss = dismissTH.text;
		}

		else if(Application.systemLanguage == SystemLanguage.Danish)
		{
			// Each branch's sprite suffix is fixed in code. Adding a language means adding artwork
			// with matching names and a new branch placed before the final else.
			play.spriteName = "playDan";
			play.MakePixelPerfect();
			howTo.spriteName = "howDan";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getDan";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryDan";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyDan";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Siden er gemt";
			samplePage = "En prøveside er gemt i dit fotoarkiv. Prøv app’en ved at udskrive den eller se den på en skærm.";
			OK = "OK";
			error = "Fejl!";
			internetError = "Tjek din internetforbindelse.";
			dismiss = "Luk";
		}

		else if(Application.systemLanguage == SystemLanguage.German)
		{
			play.spriteName = "playGer";
			play.MakePixelPerfect();
			howTo.spriteName = "howGer";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getGer";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryGer";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyGer";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Seite gespeichert";
			samplePage = "Eine Buchseite wurde in deiner Bildergalerie gespeichert. Druck sie aus und erlebe die Naturgewalten der App!";
			OK = "OK";
			error = "Fehler!";
			internetError = "Bitte prüfe, ob eine Internetverbindung besteht.";
			dismiss = "Schließen";
		}

		else if(Application.systemLanguage == SystemLanguage.English)
		{
			// The Unknown branch and the final else use this same English set, so any change here
			// must be repeated in both to keep them matching.
			play.spriteName = "playEng";
			play.MakePixelPerfect();
			howTo.spriteName = "howEng";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getEng";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryEng";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyEng";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Page Saved";
			samplePage = "Sample page has been saved to your photo library. Print it out or view it on a screen to try out the app.";
			OK = "OK";
			error = "Error!";
			internetError = "Please check your internet connection.";
			dismiss = "Dismiss";
		}

		else if(Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			play.spriteName = "playTw";
			play.MakePixelPerfect();
			howTo.spriteName = "howTw";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getTw";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryTw";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyTw";
			buyTheBook.MakePixelPerfect();

			// Traditional Chinese reads all six texts from files under TW, with the same
			// must-exist rule as the Korean branch.
			TextAsset pageSavedTW = (TextAsset)Resources.Load("TW/pagesavedtw", typeof(TextAsset));
			TextAsset samplePageTW = (TextAsset)Resources.Load("TW/samplepagetw", typeof(TextAsset));
			TextAsset okTW = (TextAsset)Resources.Load("TW/oktw", typeof(TextAsset));
			TextAsset errorTW = (TextAsset)Resources.Load("TW/errortw", typeof(TextAsset));
			TextAsset interneterrorTW = (TextAsset)Resources.Load("TW/interneterrortw", typeof(TextAsset));
			TextAsset dismissTW = (TextAsset)Resources.Load("TW/dismisstw", typeof(TextAsset));
			
			pageSaved = pageSavedTW.text;
			samplePage = samplePageTW.text;
			OK = okTW.text;
			error = errorTW.text;
			internetError = interneterrorTW.text;
			dismiss = dismissTW.text;
		}

		else if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
		{
			// Like the Spanish "ES" branch, Simplified Chinese skips MakePixelPerfect, so these
			// widgets keep their existing size.
			play.spriteName = "playCN";
			howTo.spriteName = "howCN";
			getTheBook.spriteName = "getCN";
			tryTheApp.spriteName = "tryCN";
			buyTheBook.spriteName = "buyCN";

			// All six texts, including OK, come from files under CN.
			TextAsset pageSavedCN = (TextAsset)Resources.Load("CN/pagesavedcn", typeof(TextAsset));
			TextAsset samplePageCN = (TextAsset)Resources.Load("CN/samplepagecn", typeof(TextAsset));
			TextAsset okCN = (TextAsset)Resources.Load("CN/okcn", typeof(TextAsset));
			TextAsset errorCN = (TextAsset)Resources.Load("CN/errorcn", typeof(TextAsset));
			TextAsset interneterrorCN = (TextAsset)Resources.Load("CN/interneterrorcn", typeof(TextAsset));
			TextAsset dismissCN = (TextAsset)Resources.Load("CN/dismisscn", typeof(TextAsset));
			
			pageSaved = pageSavedCN.text;
			samplePage = samplePageCN.text;
			OK = okCN.text;
			error = errorCN.text;
			internetError = interneterrorCN.text;
			dismiss = dismissCN.text;
		}

		else if(Application.systemLanguage == SystemLanguage.Portuguese)
		{
			// Portuguese is another literal branch, with resizing after each sprite swap.
			play.spriteName = "playPor";
			play.MakePixelPerfect();
			howTo.spriteName = "howPor";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getPor";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryPor";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyPor";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Página salva";
			samplePage = "Uma página de teste foi salva na sua galeria de fotos. Imprima-a ou abra-a em tela para testar o app.";
			OK = "OK";
			error = "Erro!";
			internetError = "Verifique sua conexão à internet.";
			dismiss = "Demitir";
		}

		else if(Application.systemLanguage == SystemLanguage.Norwegian)
		{
			play.spriteName = "playNor";
			play.MakePixelPerfect();
			howTo.spriteName = "howNor";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getNor";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryNor";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyNor";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Lagre siden";
			samplePage = "Eksempelsiden har blitt lagret i bildegalleriet ditt. Skriv det ut eller se på det på skjermen for å prøve ut appen.";
			OK = "OK";
			error = "Feil!";
			internetError = "Vennligst sjekk din internettforbindelse.";
			dismiss = "Lukke";
		}

		else if(Application.systemLanguage == SystemLanguage.Unknown)
		{
			// SystemLanguage.Unknown gets the English set, the same as the final else.
			play.spriteName = "playEng";
			play.MakePixelPerfect();
			howTo.spriteName = "howEng";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getEng";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryEng";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyEng";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Page Saved";
			samplePage = "Sample page has been saved to your photo library. Print it out or view it on a screen to try out the app.";
			OK = "OK";
			error = "Error!";
			internetError = "Please check your internet connection.";
			dismiss = "Dismiss";
		}

		else
		{
			// Any language without a branch above, such as a system set to Russian, ends here with
			// the English sprites and texts.
			play.spriteName = "playEng";
			play.MakePixelPerfect();
			howTo.spriteName = "howEng";
			howTo.MakePixelPerfect();
			getTheBook.spriteName = "getEng";
			getTheBook.MakePixelPerfect();
			tryTheApp.spriteName = "tryEng";
			tryTheApp.MakePixelPerfect();
			buyTheBook.spriteName = "buyEng";
			buyTheBook.MakePixelPerfect();

			pageSaved = "Page Saved";
			samplePage = "Sample page has been saved to your photo library. Print it out or view it on a screen to try out the app.";
			OK = "OK";
			error = "Error!";
			internetError = "Please check your internet connection.";
			dismiss = "Dismiss";
		}
	}
}
