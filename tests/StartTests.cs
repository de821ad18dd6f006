// The scenes before the AR content: start, statistics, country, menu, scene changes, marker loader.
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	/// <summary>
	/// Builds the resource path by appending ".txt", so "KR/errorkr" reads KR/errorkr.txt under
	/// Resources.folder; this is the expected text the language tests compare against.
	/// </summary>
	static string Text(string path) { return File.ReadAllText(Path.Combine(Resources.folder, path + ".txt")); }
	/// <summary>
	/// Only an exact entry counts, such as "label France, Europe"; textures are matched by prefix
	/// in the tests themselves because their entries carry more after the name.
	/// </summary>
	static bool Drawn(string what) { return GUI.drawn.Contains(what); }
	/// <summary>
	/// The absolute value of the dot product is taken because q and -q are the same rotation. Since
	/// the dot equals the cosine of half the angle between the rotations, 0.99985 allows about 2
	/// degrees: acos(0.99985) ≈ 0.0173 rad, doubled ≈ 0.035 rad.
	/// </summary>
	static bool Near(Transform t, float x, float y) { return Mathf.Abs(Quaternion.Dot(t.localRotation, Quaternion.Euler(x, y, 0))) > 0.99985f; }
	static Transform Locator() { return GameObject.Find("locator").transform; }

	// Geolocation answering code for this machine's address.
	void WebAt(string code, string lat, string lng) {
		Directory.CreateDirectory(phone);
		string ranges = Path.Combine(phone, "ranges.txt");
		File.WriteAllText(ranges, code == null ? "" : "127.0.0.0 127.255.255.255 " + code + " " + lat + " " + lng + "\n");
		Web(ranges);
	}

	/// <summary>
	/// The stub is started so that http_proxy points at its port, then stopped, so every request
	/// from the scene goes to a port that no longer answers; Dispose clears the variable
	/// afterwards.
	/// </summary>
	void Offline() { Web().Stop(); }

	[Fact]
	public void PassThroughStart() {
		// The permission scene moves straight on to dtm during its first frame.
		Load("permission");
		Assert.Equal("dtm", Application.loadedLevelName);
	}

	[Fact]
	public void SessionStatisticsUpload() {
		Web();
		PlayerPrefs.SetString("CountryName", "United Kingdom");
		PlayerPrefs.SetString("IPADDRESS", "127.0.0.1");
		PlayerPrefs.SetInt("tornadocounter", 3);
		PlayerPrefs.SetFloat("tornadotimer", 3725.4f);
		PlayerPrefs.SetInt("tornadoShared", 1);
		// Loading dtm reads the saved counters and timers and uploads them through the stub, which
		// appends one tab-separated line to sessions.txt.
		Load("dtm");
		Input("wait 0.5");
		string[] session = File.ReadAllLines(Path.Combine(phone, "sessions.txt")).Single().Split('\t');
		// Fields 2 to 6 are country, address, game, duration and count; 3725.4 seconds is 1 h 2
		// min 5.4 s, written as 01:02:05 with the fraction dropped. Field 9 carries the shared
		// flag.
		Assert.Equal(new[] { "United Kingdom", "127.0.0.1", "tornado", "01:02:05", "3" }, session.Skip(2).Take(5));
		Assert.Equal("1", session[9]);
		Assert.False(PlayerPrefs.HasKey("tornadocounter") || PlayerPrefs.HasKey("tornadotimer") || PlayerPrefs.HasKey("tornadoShared"));
		Assert.True(Logged("No session data for ImageTarget volcano"));
		Assert.Equal("country", Application.loadedLevelName);
	}

	[Fact]
	public void Dtm_ShortOrFailedSessionsKeptAndMainSceneLoaded() {
		// With the stub stopped nothing can be uploaded, so the counters and timers must survive
		// and sessions.txt must never be created, while the scene still moves on to country.
		Offline();
		PlayerPrefs.SetInt("earthquakecounter", 2);
		PlayerPrefs.SetFloat("earthquaketimer", 3f);
		PlayerPrefs.SetInt("volcanocounter", 1);
		PlayerPrefs.SetFloat("volcanotimer", 40f);
		Load("dtm");
		Assert.Equal("country", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("earthquakecounter"));
		Assert.Equal(40f, PlayerPrefs.GetFloat("volcanotimer"));
		Assert.False(File.Exists(Path.Combine(phone, "sessions.txt")));
	}

	[Fact]
	public void CountryDetectionByAddress() {
		// The default ranges.txt maps the loopback address to GB, and the answer is stored under
		// CountryCode, CountryName and IPADDRESS.
		Web();
		Load("country");
		Input("wait 0.2");
		Assert.True(Drawn("label United Kingdom, Europe"));
		Assert.Equal("GB", PlayerPrefs.GetString("CountryCode"));
		Assert.Equal("United Kingdom", PlayerPrefs.GetString("CountryName"));
		Assert.Equal("127.0.0.1", PlayerPrefs.GetString("IPADDRESS"));
		// The scene stays for about two seconds: it is still country at 1.8 s in total and menu by
		// 2.1 s.
		Input("wait 1.6");
		Assert.Equal("country", Application.loadedLevelName);
		Input("wait 0.3");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void Country_UnknownLocationGoesOnWithoutCountry() {
		WebAt(null, null, null);
		Load("country");
		// Without a match, the failure label is drawn and the menu is loaded without any waiting.
		Assert.True(Drawn("label Could not determine Location"));
		Assert.False(PlayerPrefs.HasKey("CountryCode"));
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void CountryDisplayAndManualEntry() {
		Web();
		Load("country");
		Input("wait 0.2");
		Assert.Contains(GUI.drawn, d => d.StartsWith("texture GB "));
		// The tap near the bottom left opens the code entry. Lowercase "fr" is accepted and stored
		// as FR, and the loading indicator shows until the lookup answers.
		Input("tap 70 1860", "type fr");
		Assert.True(Drawn("label Enter Country Code"));
		Input("key Return");
		Assert.Contains(GUI.drawn, d => d.StartsWith("texture loadingIndicator "));
		Input("wait 0.1");
		Assert.Contains(GUI.drawn, d => d.StartsWith("texture FR "));
		Assert.True(Drawn("label France, Europe"));
		Assert.Equal("FR", PlayerPrefs.GetString("CountryCode"));
	}

	[Fact]
	public void Country_TypedUkIsGbAndShortCodeRelocatesByIp() {
		WebAt("FR", "48.8566", "2.3522");
		Load("country");
		// Smoothing is turned off so that the locator jumps to each new country at once and can be
		// checked straight after the reply.
		Engine.FindAll<PlaceLocatorOnGlobe>()[0].smoothMovement = false;
		Input("wait 0.2", "tap 70 1860", "type uk", "key Return", "wait 0.1");
		Assert.True(Drawn("label United Kingdom, Europe"));
		Assert.Equal("GB", PlayerPrefs.GetString("CountryCode"));
		// "uk" is taken as GB and placed from the country's own coordinates, even though the stub
		// puts this address in France.
		Assert.True(Near(Locator(), -54f, 2f));
		// A one-letter code falls back to the address lookup, so the locator goes to the stub's
		// France coordinates, rotated to Euler(-lat, -lng).
		Input("tap 70 1860", "type f", "key Return", "wait 0.1");
		Assert.True(Drawn("label France, Europe"));
		Assert.True(Near(Locator(), -48.8566f, -2.3522f));
	}

	[Fact]
	public void LocatorOnTheGlobe() {
		Web();
		Load("country");
		Input("wait 0.1");
		// At 0.1 s the locator is between its start and London. London's longitude of -0.1278
		// becomes +0.1278 because the y angle is the negated longitude.
		Assert.False(Near(Locator(), 0f, 0f) || Near(Locator(), -51.5074f, 0.1278f));
		Input("wait 1.7");
		Assert.True(Near(Locator(), -51.5074f, 0.1278f));
	}

	[Fact]
	public void RegionalWebSite() {
		Web();
		PlayerPrefs.SetString("CountryCode", "NZ");
		Load("menu");
		// NZ is expected to open the Australian site; the web view shows only when the stub is
		// reachable.
		Input("wait 0.5", "press menu OnBuy");
		Assert.Contains("webview: http://au.books.local/", EtceteraAndroid.shown);
	}

	[Fact]
	public void Website_MissingLowerCaseOrUnlistedCodeGetsUkSite() {
		Offline();
		// The key is never cleared between passes, so null has to come first for the missing-key
		// case to be tested.
		foreach (string code in new[] { null, "nz", "US" }) {
			if (code != null) PlayerPrefs.SetString("CountryCode", code);
			Load("menu");
			Assert.Equal("http://uk.books.local/", Engine.FindAll<websiteSelection>()[0].site);
		}
	}

	[Fact]
	public void MenuLanguage() {
		Offline();
		Application.systemLanguage = SystemLanguage.Korean;
		Load("menu");
		// Offline, OnBuy raises an alert instead of a web view, built as error | internet error |
		// dismiss in the system language.
		Input("wait 0.5", "press menu OnBuy");
		Assert.Equal(new[] { "playKor", "howKor", "getKor", "tryKor", "buyKor" }, Engine.FindAll<UISprite>().Select(s => s.spriteName));
		Assert.Contains("alert: " + Text("KR/errorkr") + " | " + Text("KR/interneterrorkr") + " | " + Text("KR/dismisskr"), EtceteraAndroid.shown);
		languageSelector l = Engine.FindAll<languageSelector>()[0];
		Assert.Equal(new[] { Text("KR/pagesavedkr"), Text("KR/samplepagekr"), Text("KR/okkr") }, new[] { l.pageSaved, l.samplePage, l.OK });
	}

	[Fact]
	public void Language_TextResourcesForJapaneseThaiAndChinese() {
		foreach ((SystemLanguage language, string dir, string sprite) in new[] {
			(SystemLanguage.Japanese, "JP", "playJap"), (SystemLanguage.Thai, "TH", "playThai"),
			(SystemLanguage.ChineseTraditional, "TW", "playTw"), (SystemLanguage.ChineseSimplified, "CN", "playCN") }) {
			Application.systemLanguage = language;
			Load("menu");
			languageSelector l = Engine.FindAll<languageSelector>()[0];
			string d = dir + "/", s = dir.ToLower();
			Assert.Equal(sprite, l.play.spriteName);
			Assert.Equal(new[] { Text(d + "pagesaved" + s), Text(d + "samplepage" + s), Text(d + "error" + s), Text(d + "interneterror" + s), Text(d + "dismiss" + s) },
				new[] { l.pageSaved, l.samplePage, l.error, l.internetError, l.dismiss });
			// Japanese uses a literal "OK" rather than reading a JP/okjp text file.
			Assert.Equal(dir == "JP" ? "OK" : Text(d + "ok" + s), l.OK);
		}
		Assert.DoesNotContain(Engine.Log, e => e.StartsWith("error: "));
	}

	[Fact]
	public void MainMenu() {
		Web();
		Load("menu");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "myMarker.png")));
		// Three thunder sounds by 9 s and a fourth by 10.6 s.
		Input("wait 9");
		Assert.Equal(3, AudioSource.played.Count(p => p == "OneShot thunder"));
		Input("wait 1.6");
		Assert.Equal(4, AudioSource.played.Count(p => p == "OneShot thunder"));
		Input("press menu OnBuy", "press menu OnTry", "wait 1");
		Assert.Contains(EtceteraAndroid.shown, s => s.StartsWith("webview: http://"));
		Assert.Contains(EtceteraAndroid.shown, s => s.StartsWith("alert: Page Saved"));
		Assert.Single(Directory.GetFiles(EtceteraAndroid.galleryFolder, "demoPage2_*.png"));
		// Pointing the gallery at an existing file makes the next save fail; the progress dialog
		// must still close and no second "Page Saved" alert may appear.
		EtceteraAndroid.galleryFolder = Path.Combine(Application.persistentDataPath, "myMarker.png");
		Input("press menu OnTry", "wait 1");
		Assert.False(EtceteraAndroid.progressShown);
		Assert.Single(EtceteraAndroid.shown, s => s.StartsWith("alert: Page Saved"));
		// Play waits between 2.4 and 2.6 s before the loader scene replaces the menu.
		Input("press menu Onplay", "wait 2.4");
		Assert.Equal("menu", Application.loadedLevelName);
		Input("wait 0.2");
		Assert.Equal("loader", Application.loadedLevelName);
		Input("load menu", "key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SceneChanges() {
		Offline();
		Load("switcher");
		Assert.True(EtceteraAndroid.progressShown);
		Assert.Equal("loader", Application.loadedLevelName);
		foreach (string press in new[] { "press tornadoController OnHome", "key Escape", "press settingsBar OnHomeMain" }) {
			Load("tornado");
			EtceteraAndroid.shown.Clear();
			Input(press);
			Assert.Equal("menu", Application.loadedLevelName);
			// Going home by OnHome or Escape shows the progress dialog; going home by OnHomeMain
			// doesn't.
			Assert.Equal(!press.Contains("OnHomeMain"), EtceteraAndroid.shown.Contains("progress shown"));
		}
		Load("tornado");
		tornadoController game = Engine.FindAll<tornadoController>()[0];
		Input("wait 0.1", "press settingsBar OnReset");
		Assert.Equal("tornado", Application.loadedLevelName);
		// Reset reloads the scene, so a new controller instance replaces the old one.
		Assert.NotSame(game, Engine.FindAll<tornadoController>()[0]);
		Assert.True(EtceteraAndroid.progressShown);
	}

	[Fact]
	public void MarkerLoader() {
		Load("loader");
		GameObject content = GameObject.Find("volcanoContent");
		Renderer look = content.GetComponent<Renderer>();
		Collider body = content.GetComponent<Collider>();
		// The marker's status is set before the found event so the loader sees the marker as
		// tracked.
		Example.Scenes.Marker("volcano").SetStatus(Vuforia.TrackableBehaviour.Status.DETECTED);
		Input("marker volcano found");
		Assert.True(look.enabled && body.enabled && EtceteraAndroid.progressShown);
		Assert.Single(EtceteraAndroid.shown, s => s == "progress shown");
		Input("marker volcano lost");
		Assert.False(look.enabled || body.enabled);
		Assert.Equal("volcano", Application.loadedLevelName);
	}

	[Fact]
	public void ResolutionSwitch() {
		// 480 is the widest SD width and 481 the narrowest HD one; the log is cleared on each pass
		// so the checks see only that load.
		foreach (int width in new[] { 480, 481 }) {
			Screen.width = width;
			Engine.Log.Clear();
			Load("loader");
			NewResolutionSwitchController r = Engine.FindAll<NewResolutionSwitchController>()[0];
			Assert.Equal("GameAtlas", r.ReferenceAtlas.replacement.name);
			Assert.Equal("GameFont", r.ReferenceFont.replacement.name);
			Assert.Equal(width.ToString(), r.screenWidthLabel.text);
			Assert.True(Logged(width == 480 ? "Setting texture to SD" : "Setting texture to HD"));
			Assert.False(Logged(width == 480 ? "Setting texture to HD" : "Setting texture to SD"));
		}
	}

	[Fact]
	public void Resolution_MenuAtlasHdAboveTheWidestCutOff() {
		Offline();
		Screen.width = 2049;
		Load("menu");
		mainMenuResolutionSwitchController r = Engine.FindAll<mainMenuResolutionSwitchController>()[0];
		Assert.Equal("GameAtlas", r.ReferenceAtlas.replacement.name);
		// The height label shows 1920, which the shared constructor sets.
		Assert.Equal(new[] { "2049", "1920" }, new[] { r.screenWidthLabel.text, r.screenHeightLabel.text });
		Assert.True(Logged("Setting texture to HD"));
	}
}
