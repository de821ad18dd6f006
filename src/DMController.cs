/*
 * Uploads the sighting totals kept in PlayerPrefs for each listed image target to a server, then
 * loads the main scene. Start gathers the device model, IP, country and a launch timestamp, then
 * runs StartData, which hands each target that has data to PostSession one at a time. PostSession
 * reports success back through the sessionSaved field, and StartData reads that field right after
 * each request finishes to decide whether to delete that target's keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class DMController : MonoBehaviour
{


	/// <summary>
	/// Each name is used as a PlayerPrefs key prefix; DTMTrackableEventHandler writes its keys
	/// under the loaded scene's name, so an entry finds data only when it equals that scene name.
	/// </summary>
	public string[] imageTargets;
	public string addScoreURL;
	private string sendData_url;
	public string appName;
	private string osSystem;
	private string secretKey = "YOUR_SECRET_KEY";
	private string ipNumber;
	private string userDeviceModel;
	private string date;
	private string countryName;
	private bool sessionSaved;
	public string mainSceneToLoad;
	public string permission;

	void Awake ()
	{
		osSystem= "Android";
		Debug.Log("entered DTM Scene "+osSystem);
		
	}

	void Start ()
	{
		ipNumber = PlayerPrefs.GetString ("IPADDRESS");
		userDeviceModel = SystemInfo.deviceModel;
		// Taken once, so every post in this run carries the same timestamp.
		date = System.DateTime.Now.ToString ("yyyyMMddHHmmss");
		countryName = PlayerPrefs.GetString ("CountryName");

		StartCoroutine (StartData ());
	}

	/// <summary>
	/// Posts one marker at a time, waiting for each request to finish and clearing its keys only
	/// once the server has taken it. The main scene loads after every marker has been handled, or
	/// at the first request that fails.
	/// </summary>
	IEnumerator StartData ()
	{
		foreach (string imageTargetName in imageTargets) {
			if (PlayerPrefs.HasKey (imageTargetName + "counter") && PlayerPrefs.HasKey (imageTargetName + "timer")) {
				int counter = PlayerPrefs.GetInt (imageTargetName + "counter");
				float timer = PlayerPrefs.GetFloat (imageTargetName + "timer");
				// Targets seen zero times, or for three seconds or less, keep their keys and go on
				// accumulating.
				if (counter > 0 && timer > 3) {
					// The Shared key is read with GetInt, which gives 0 when the key is absent.
					yield return StartCoroutine (PostSession (appName, osSystem, countryName, ipNumber, imageTargetName, PlayerPrefs.GetFloat (imageTargetName + "timer"), counter, userDeviceModel, date,PlayerPrefs.GetInt(imageTargetName+"Shared")));
					if (sessionSaved) {
						PlayerPrefs.DeleteKey (imageTargetName + "timer");
						PlayerPrefs.DeleteKey (imageTargetName + "counter");
						PlayerPrefs.DeleteKey (imageTargetName + "Shared");
					}
				}
			} else {
				Debug.Log ("No session data for ImageTarget " + imageTargetName + " since last application launch");
			}
		}
		yield return null;

		Application.LoadLevel(mainSceneToLoad);

	}

	IEnumerator PostSession (string appName, string osSystem, string countryName, string ipNumber, string imageTargetname, float timer, int counter, string userDeviceModel, string date,int shared)
	{
		string myCounter = counter.ToString ();
		// Splits the whole seconds into parts: 3725.4 truncates to 3725, which gives 1 hour,
		// 62-60=2 minutes and 3725-3600-120=5 seconds, formatted as 01:02:05.
		int hours = (int)timer / 3600;
		string myHours = (hours).ToString ();
		Debug.Log (myHours);
		int minutes = (int)timer / 60 - (hours * 60);
		string myMinutes = minutes.ToString ();
		Debug.Log (myMinutes);
		int seconds = (int)timer - hours * 3600 - minutes * 60;
		string mySeconds = seconds.ToString ();
		Debug.Log (mySeconds);
		string myTimer = string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
		// secretKey is part of the hashed string but is never sent in the URL.
		String hash = md5Functions.Md5Sum (appName + osSystem + countryName + ipNumber + imageTargetname + myTimer +myCounter+userDeviceModel + date + shared + secretKey);
		string sendData_url = addScoreURL + "&AppName=" + WWW.EscapeURL (appName) + "&OS=" + WWW.EscapeURL (osSystem) + "&Country=" + WWW.EscapeURL (countryName) + "&IP=" + WWW.EscapeURL (ipNumber) + "&Marker=" + WWW.EscapeURL (imageTargetname) + "&Timer=" + WWW.EscapeURL (myTimer) + "&Counter=" + counter + "&Device=" + WWW.EscapeURL (userDeviceModel) + "&Date=" + WWW.EscapeURL (date) + "&Shared=" + shared+"&hash="+hash;

		Debug.Log ("sendData_url : " + sendData_url);
		WWW hs_post = new WWW (sendData_url);
		yield return hs_post; // Wait until the download is done
		Debug.Log("Loading main menu, Allowed");
		// Any error text counts as failure, and the target's keys then stay in PlayerPrefs for the
		// next launch.
		sessionSaved = string.IsNullOrEmpty (hs_post.error);
		if (!sessionSaved) {
			Application.LoadLevel (mainSceneToLoad);
		}
	}







}
