/*
 * Drives the main menu. Start starts a request to a fixed URL, writes markerFile2 as a PNG into
 * persistentDataPath and begins a repeating thunder sound. Update copies the site and the
 * localized alert strings from components on languageSelection every frame. OnBuy uses the
 * request's error state to choose between an alert and a web view. Onplay loads the "switcher"
 * scene after a delay, and OnTry copies a demo page from streaming assets into the device gallery.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class menuController : MonoBehaviour {
	public AudioClip thunder;
	public string sceneToLoad;
	string url;
	string url2;
	string url3;
	string url4;
	public Texture2D markerFile2;

	public GameObject languageSelection;
	public string localWebsite = string.Empty;
	string pageSaved;
	string samplePage;
	string OK;
	string error;
	string internetError;
	string dismiss;

	WWW www;

	void Awake() {
		Time.timeScale = 1.0f;
	}

	void Start() {
		Prime31.EtceteraAndroid.hideProgressDialog();

		// OnBuy does not wait on this request, so it acts on whatever error the request holds at
		// the moment of the tap.
		www = new WWW("http://www.google.com");

		byte[] bytes = markerFile2.EncodeToPNG();
		File.WriteAllBytes(Application.persistentDataPath+ "/myMarker.png", bytes);

		StartCoroutine(thunderPlayer());
	}

	void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKey(KeyCode.Escape))
			{
				// Returning here stops the frame from reading the languageSelection components
				// after quit has been requested.
				Application.Quit();
				return;
			}
		}

		// These fields are refreshed every frame, so a language or site change shows up in the
		// next alert or web view.
		localWebsite = languageSelection.GetComponent<websiteSelection>().site;

		pageSaved = languageSelection.GetComponent<languageSelector>().pageSaved;
		samplePage = languageSelection.GetComponent<languageSelector>().samplePage;
		OK = languageSelection.GetComponent<languageSelector>().OK;
		error = languageSelection.GetComponent<languageSelector>().error;
		internetError = languageSelection.GetComponent<languageSelector>().internetError;
		dismiss = languageSelection.GetComponent<languageSelector>().dismiss;
	}

	public void Onplay()
	{
		StartCoroutine(OnPlayPressed());
	}

	public void OnBuy()
	{
		if (!string.IsNullOrEmpty (www.error)) 
		{
			Prime31.EtceteraAndroid.showAlert(error,internetError,dismiss);
		} 
		else 
		{
			// localWebsite is overwritten from websiteSelection.site each frame, so a null site
			// falls back to the fixed URL.
			if(localWebsite != null)
			{
				Prime31.EtceteraAndroid.showWebView(localWebsite);
			}
			else
			{
				Prime31.EtceteraAndroid.showWebView("http://www.google.com");
			}
		}
	}

	public void OnTry()
	{
		StartCoroutine (saveImage ());
	}

	IEnumerator saveImage()
	{
		if(!Directory.Exists("/mnt/sdcard/fennelor/"))
		{
			Directory.CreateDirectory("/mnt//sdcard/fennelor/");
		}

		Prime31.EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);

		WWW data = new WWW(Application.streamingAssetsPath + "/demoPage2.png");
		// Files in streaming assets are read through WWW, and the yield waits until the bytes are
		// loaded.
		yield return data;

		File.WriteAllBytes("/sdcard/fennelor/demoPage2.png", data.bytes);

		yield return data.bytes;	

		// The pattern is day-month-two-digit year, then hour.minute.second; the "s" specifier
		// leaves seconds without zero padding.
		string filename = string.Format("{0}_{1:dd-MM-yy_HH.mm.s}.png","demoPage2",System.DateTime.Now);
		
		// The progress dialog is hidden either way; the alert tells only of a gallery save that succeeded.
		bool saved = Prime31.EtceteraAndroid.saveImageToGallery("/sdcard/fennelor/demoPage2.png",filename);
		Prime31.EtceteraAndroid.hideProgressDialog();
		if(saved)
		{
			Prime31.EtceteraAndroid.showAlert(pageSaved,samplePage,dismiss);
		}
	}

	IEnumerator checkConnections()
	{
		// Unlike OnBuy, this waits for the request to finish before choosing between the alert and
		// the web view.
		yield return www;
		
		if (!string.IsNullOrEmpty (www.error)) 
		{
			Prime31.EtceteraAndroid.showAlert(error,internetError,dismiss);
			yield return new WaitForSeconds(0.0f);

		} 
		else 
		{
			if(localWebsite != null)
			{
				Prime31.EtceteraAndroid.showWebView(localWebsite);
			}
			else
			{
				Prime31.EtceteraAndroid.showWebView("http://www.google.com");
			}
		}
	}

	IEnumerator OnPlayPressed()
	{
		yield return new WaitForSeconds(2.5f);
		Application.LoadLevel("switcher");
	}

	IEnumerator thunderPlayer()
	{
		// One cycle waits 1.5 s, plays, waits the clip length, plays, waits the clip length plus 3
		// s, plays, then waits 0.5 s. For a 2 s clip that is 1.5 + 2 + 2 + 3 + 0.5 = 9 s.
		yield return new WaitForSeconds(1.5f);
		GetComponent<AudioSource>().PlayOneShot(thunder);

		yield return new WaitForSeconds(thunder.length);
		GetComponent<AudioSource>().PlayOneShot(thunder);

		yield return new WaitForSeconds(thunder.length);

		yield return new WaitForSeconds(3.0f);
		GetComponent<AudioSource>().PlayOneShot(thunder);

		yield return new WaitForSeconds(0.5f);
		// Each pass starts a new copy of itself and then ends, which keeps one thunder loop
		// running for as long as the object lives.
		StartCoroutine(thunderPlayer());
	}
}
