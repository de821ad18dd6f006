/*
 * Takes screenshots in the tornado scene and returns to another scene. Awake finds DustStorm and
 * Start stops it if it is playing. OnSnapShot hides both tagged UI cameras, deletes any old
 * Screenshot.png, captures the screen with Application.CaptureScreenshot, restores the cameras
 * and, after fixed waits, messages the snapshot object.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class tornadoController : MonoBehaviour {
	GameObject myImage;
	GameObject UICamera;
	GameObject UICamera2;
	public string sceneToLoad;
	public ParticleSystem dustOnCam;

	void Awake() {
		dustOnCam = GameObject.Find("DustStorm").GetComponent<ParticleSystem>();
	}

	void Start() {		
		UICamera = GameObject.FindGameObjectWithTag("NGUICamera");
		UICamera2 = GameObject.FindGameObjectWithTag("NGUICamera2");
		myImage = GameObject.FindGameObjectWithTag("snapshot");

		if(dustOnCam.isPlaying)
		{
			dustOnCam.Stop(true);
		}
	}

	void Update()
	{
	}

	public void OnSnapShot() {
		Prime31.EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
		StartCoroutine (OnSnapShotPlayer ());
	}

	IEnumerator OnSnapShotPlayer() {
		// Only UICamera is checked for null, so UICamera2 and myImage must also exist whenever it
		// does.
		if (UICamera != null) {
			
			UICamera.SetActive(false);
			UICamera2.SetActive(false);

			string DocumentsPath = Application.persistentDataPath;
			
			if (File.Exists (DocumentsPath + "/Screenshot.png")) {
				File.Delete (DocumentsPath + "/Screenshot.png");
				
			}

			yield return new WaitForSeconds(0.5f);

			// The capture is written during a later frame rather than at this call. The 0.8 s wait
			// keeps the UI cameras off until it has been taken.
			Application.CaptureScreenshot("Screenshot.png");

			yield return new WaitForSeconds(0.8f);
						
			UICamera.SetActive(true);
			UICamera2.SetActive(true);
			// A further 3 s passes before OnScreenShot is sent, which gives the file time to land
			// on disk.
			yield return new WaitForSeconds(3.0f);
			
			myImage.SendMessage ("OnScreenShot");		
		}
	}

	public void OnHome() {
		Prime31.EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
		Application.LoadLevel(sceneToLoad);
	}
}
