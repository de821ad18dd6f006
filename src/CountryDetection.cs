/*
 * Works out the player's country from a two-letter code passed in, a code saved in PlayerPrefs, or
 * an IP-based geolocation web request. It then fills in name, continent, coordinates and flag from
 * the attached CountryData and loads the next scene. Locate is the entry point, and its public
 * fields double as output that other components poll; done turns true once LoadData has run. On
 * success the code and name go to PlayerPrefs and the scene loads after a two-second wait; on
 * failure it loads at once with code XX.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using UnityEngine;

[RequireComponent(typeof(CountryData))]
public class CountryDetection : MonoBehaviour {
	public string sceneToLoad;
	//Geonames username, register here http://www.geonames.org
	public string geonamesUsername = String.Empty;
	//Since this script doesn't save anything, you need to save the CountryCode in some other script for using it when the next scene loads	
	public CountryData countryData;
	//two letter country code, see http://www.geonames.org/countries
	public string countryCode = String.Empty;
	public string countryName = String.Empty;
	public string continentName = String.Empty;
	public string flagPath = "flags/";
	public Vector2 flagDimensions = new Vector2(56f, 42f);  
	public bool autoStart = false;
	public bool saveCountryCode = false;
	public string statusMessage = String.Empty;
	public float lng = 0f;
	public float lat = 0f;
	public Texture2D flagTexture;
	/// <summary>
	/// Set false at the start of each Locate and true after LoadData; DisplayCountry and
	/// PlaceLocatorOnGlobe wait on it.
	/// </summary>
	public bool done = false;
	public bool success = false;
	/// <summary>
	/// Holds a character index into the response text where the address starts, not the address
	/// itself.
	/// </summary>
	public int ipaddress;
	public string ipaddessformat= null;
	
	private string loadingMessage = null;
	private string activity = null;

	void Awake () {	
		if (Application.systemLanguage == SystemLanguage.French) {
			loadingMessage = "";
			activity = "";
		}
		else {
			loadingMessage = "";
			activity = "";
		}		
		if (countryData == null) {
			countryData = gameObject.GetComponent<CountryData>();
		}
		if (autoStart) {
			StartCoroutine(Locate());
		}
	}
	
	public void LocateNow() {
		StartCoroutine(Locate(String.Empty, true));
	}
	
	public IEnumerator Locate() {
		yield return StartCoroutine(Locate(String.Empty, true));
	}

	public IEnumerator Locate(string useCountryCode) {
		yield return StartCoroutine(Locate(useCountryCode, false));				
	}
	
	//allowLoadSavedData only matters when you send a country code
	public IEnumerator Locate(string useCountryCode, bool loadSavedData) {
		Debug.Log(String.Concat("Locate: " , (String.IsNullOrEmpty(countryCode) ? "Current Location" : countryCode), ", ", (loadSavedData ? "allowed to load saved location" : "ignoring saved data")));		
		statusMessage = "Locating...";
		countryCode = useCountryCode;
		countryName = String.Empty;
		continentName = String.Empty;
		flagTexture = null;
		statusMessage = String.Empty;
		done = false;
		success = false;				

		if(!String.IsNullOrEmpty(countryCode)) {
			if(countryCode == "UK") {
				countryCode = "GB";
			}
			int cid = countryData.GetCountryID(countryCode);
			if(cid>=0) {
				lng = countryData.countryInfo[cid].lng;
				lat = countryData.countryInfo[cid].lat;				
			}
		}
	
		// Short-circuit order matters: LoadSavedCountryCode, which overwrites countryCode, runs
		// only when loadSavedData is true. Example: Locate() with a saved DE sets countryCode to
		// DE, and the IP lookup is then skipped because the code is no longer empty.
		if(!loadSavedData || !LoadSavedCountryCode() || String.IsNullOrEmpty(useCountryCode)) {		
			if(countryCode == String.Empty || countryCode == "XX") {
				yield return StartCoroutine(GetCountryCodeViaIP());
			}
			if(countryCode == String.Empty || countryCode == "XX") {
				statusMessage = "Could not determine Location";
				countryCode = "XX";
				// The scene load starts here but the method carries on, so LoadData still runs
				// with XX and success stays false.
				loadSceneWithoutCountry();				
			}			
		}
		
		success = LoadData(countryCode);
		done = true;
		Debug.Log(String.Concat("CountryDetection.Locate: ", (success ? "Located!" : "Could not locate."), " - ", countryCode, ", ", countryName, ", ", continentName));

		
		// The code is saved regardless of saveCountryCode; that flag only gates reading it back.
		if(success) {
			PlayerPrefs.SetString ("CountryCode", countryCode);
			StartCoroutine (loadSceneWithCountry ());	
		}
	}
		
	public bool LoadSavedCountryCode() {
		if(!saveCountryCode) {
			return false;
		}
		if(PlayerPrefs.HasKey("CountryCode")) {
			countryCode = PlayerPrefs.GetString("CountryCode");
			return true;			
		}
		return false;
	}
	
	public bool LoadData(string useCountryCode) {
		countryCode = useCountryCode;

		continentName = countryData.GetContinentName(useCountryCode);
		countryName = countryData.GetCountryName(useCountryCode);
		flagTexture = Resources.Load(flagPath + useCountryCode, typeof(Texture2D)) as Texture2D;
		// Success needs a non-empty name and continent from CountryData and a real code, so XX or
		// an unknown code returns false even if a flag texture loaded.
		if(continentName != String.Empty && countryName != String.Empty && countryCode != String.Empty && countryCode != "XX") {
			return true;	
		}
		return false;						
	}
	
	public IEnumerator GetCountryCodeViaIP() {
		
		string url = "http://www.geoplugin.net/json.gp";
		WWW www = new WWW(url);						
		float startTime = Time.time;	
		while(!www.isDone) {
			// Polls every 0.2 s and gives up on an error or after 8 s; an unfinished request then
			// falls to the XX branch below.
			if(!String.IsNullOrEmpty(www.error) || Time.time - startTime > 8f) {
				break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		if(!String.IsNullOrEmpty(www.error)) {
			Debug.Log (www.error);	
		}
		
		if(www.isDone &&  www.error == null && www.text != null) {
			// 11 is the length of the key, and 3 more characters are skipped before the two-letter
			// value is read.
			countryCode = www.text.Substring(www.text.IndexOf("countryCode") + 11 + 3, 2);
			Debug.Log("CountryCode from IP: " + countryCode);
		
			int lpos = www.text.IndexOf("longitude") + 9 + 3;
			// Ends one character before the next comma, so the parsed span leaves out the
			// character just ahead of it.
			int llen = www.text.IndexOf(',', lpos) - 1;
			if(!Single.TryParse(www.text.Substring(lpos, llen - lpos), System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out lng)) {	
				lng = 0f;
			}
			lpos = www.text.IndexOf("latitude") + 8 + 3;					
			llen = www.text.IndexOf(',', lpos) - 1;
			string latTxt = www.text.Substring(lpos, llen - lpos);				
			ipaddress = (www.text.IndexOf("request") + 10);		
			// Takes the address after "request" up to its closing quote.
			ipaddessformat = www.text.Substring(ipaddress, www.text.IndexOf('"', ipaddress) - ipaddress);
			PlayerPrefs.SetString("IPADDRESS",ipaddessformat);
			if(!Single.TryParse(latTxt, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out lat)) {
				lat = 0f;	
			}				
		}
		else {
			countryCode = "XX";
		}
		
	}

	IEnumerator loadSceneWithCountry () {
		PlayerPrefs.SetString ("CountryName", countryName);
		yield return new WaitForSeconds (2f);
		Debug.Log ("loaded with Country");
		Application.LoadLevel(sceneToLoad);
	}

	void loadSceneWithoutCountry (){
		Debug.Log ("loaded with NO Country");
		Application.LoadLevel(sceneToLoad);		
	}
}
