/*
 * Sets the public site field on start from a two-letter country code stored in PlayerPrefs. Each
 * code, or group of codes, maps to one inspector-set site field. Any code not listed falls back to
 * the UK site.
 */
using UnityEngine;

public class websiteSelection : MonoBehaviour {
	private string country;
	public string site;
	/// <summary>
	/// Every site field starts empty, so a region whose field is left unset in the inspector gives
	/// an empty site.
	/// </summary>
	public string UnitedKingdomSite = string.Empty;
	public string CzechSite = string.Empty;
	public string DanishSite = string.Empty;
	public string GermanSite = string.Empty;
	public string AustralianSite = string.Empty;
	public string LatinAmericanSite = string.Empty;
	public string MexicanSite = string.Empty;
	public string FinnishSite = string.Empty;
	public string FrenchSite = string.Empty;
	public string HungarianSite = string.Empty;
	public string ItalianSite = string.Empty;
	public string JapaneseSite = string.Empty;
	public string KoreanSite = string.Empty;
	public string MalaySite = string.Empty;
	public string DutchSite = string.Empty;
	public string PolishSlovacSite = string.Empty;
	public string ThaiSite = string.Empty;
	public string TurkishSite = string.Empty;
	public string CanadianSite = string.Empty;
	public string TaiwanSite = string.Empty;
	public string NorwaySite = string.Empty;
	public string BrazilSite = string.Empty;
	public string SpanishSite = string.Empty;
	private bool isRunning = true;
	
	void Start() {
		// get stored country from playerprefs
		country = PlayerPrefs.GetString("CountryCode");
		// iterate for web site
		switch (country) {
			// Matching is case-sensitive, so "de" skips the German case and falls through to the
			// UK default.
			case 	"GB":
					site = UnitedKingdomSite;
					break;
					
			case 	"CZ":
					site = CzechSite;
					break;
			case 	"DK":
					site = DanishSite;
					break;
			case 	"DE":
					site = GermanSite;
					break;
			case 	"AU":
			case 	"NZ":
					site = AustralianSite;
					break;
					
			// spanish	
			case 	"AR":
			// These codes, together with AR above, all share the one Spanish site.
			case 	"BO":
			case 	"CL":
			case 	"CO":
			case 	"CR":
			case 	"DO":
			case 	"EC":
			case 	"ES":
					site = SpanishSite;
					break;
			// LATAMERICA			
			case 	"GT":
			case 	"HN":
			case 	"NI":
			case 	"PA":
			case 	"PE":
			case 	"PY":
			case 	"SV":
			case 	"UY":
			case 	"VE":
					site = LatinAmericanSite;
					break;
			// Mexico keeps its own site and is not part of the Latin American group above.
			case 	"MX":
					site = MexicanSite;
					break;
			case 	"FI":
					site = FinnishSite;
					break;
			case 	"FR":
					site = FrenchSite;
					break;
			case 	"HU":
					site = HungarianSite;
					break;
			case 	"IT":
					site = ItalianSite;
					break;
			case 	"JP":
					site = JapaneseSite;
					break;
			case 	"KR":
					site = KoreanSite;
					break;
			case 	"MY":
					site = MalaySite;
					break;
			// dutch site
			case 	"NL":
			// Belgium shares the Dutch site with the Netherlands.
			case	"BE":
					site = DutchSite;
					break;
			case 	"PL":
			case 	"SK":
					site = PolishSlovacSite;
					break;
			case 	"TH":
					site = ThaiSite;
					break;
			case 	"TR":
					site = TurkishSite;
					break;
			case 	"CA":
					site = CanadianSite;
					break;
			case 	"TW":
			// Hong Kong shares the Taiwan site.
			case 	"HK":
					site = TaiwanSite;
					break;
					
			case 	"BR":
					site = BrazilSite;
					break;
					
			// norway site
			case 	"NO":
					site = NorwaySite;
					break;
			// default / english
			default:
					// Any unlisted code, for example "US", ends up here with the UK site.
					site = UnitedKingdomSite;
					break;
		}
	}
}
