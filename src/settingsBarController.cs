/*
 * Handles the in-scene settings bar. Start finds the fader, the tagged UI camera and the snapshot
 * object, records the current scene for OnReset, asks Android for the external storage path and
 * picks the email text by system language. OnPicture hides the UI camera, renders the screen into
 * persistentDataPath/Screenshot.png and then messages the snapshot object. OnEmail attaches that
 * file, and OnDisk copies it into an iStormAR folder under external storage and the gallery. Both
 * therefore need OnPicture to have run first.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class settingsBarController : MonoBehaviour {
	public TweenAlpha fadeToBlack;	
	string sceneToReset;
	GameObject myImage;
	GameObject UICamera;

	string externalStorageDirectory;

	public string emailTitle;
	public string emailMessage;

	WWW www;
	string filename;

	void Start() {
		// Requires an active object named "fader" that carries a TweenAlpha.
		fadeToBlack = GameObject.Find("fader").GetComponent<TweenAlpha>();
		// The name is captured here so OnReset reloads this same scene.
		sceneToReset = Application.loadedLevelName;

		UICamera = GameObject.FindGameObjectWithTag("NGUICamera");
		myImage = GameObject.FindGameObjectWithTag("snapshot");

		AndroidJavaClass jc = new AndroidJavaClass("android.os.Environment");
		// getExternalStorageDirectory is a static Java method that returns a File object.
		// getAbsolutePath turns it into the string path that OnDisk builds on.
		AndroidJavaObject path = jc.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
		
		externalStorageDirectory = path.Call<string>("getAbsolutePath");

		Debug.Log(externalStorageDirectory + " This is the working path");


		if(Application.systemLanguage == SystemLanguage.English)
		{
			emailMessage = "This is my email from iStormAR Augmented Reality App!";
		}
		else
		{
			emailMessage = string.Empty;
		}
	}

	void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKey(KeyCode.Escape))
			{
				// menuController.Start hides this progress dialog once the menu scene has loaded.
				Prime31.EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
				Application.LoadLevel("menu");
			}
		}
	}
	
	public void OnHomeMain() {
		fadeToBlack.PlayReverse();		
		// OnHome is reached only by name, through the tween's eventReceiver and callWhenFinished
		// fields. Renaming it would break the fade-to-menu path.
		fadeToBlack.eventReceiver = this.gameObject;
		fadeToBlack.callWhenFinished = "OnHome";
	}

	void OnHome () {
		Application.LoadLevel("menu");

	}	

	public void OnReset() {
		Prime31.EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
		Application.LoadLevel(sceneToReset);
	}

	public void OnEmail(){
		
		StartCoroutine(OnEmailClicked());		
	}

	public void OnDisk()
	{		
		StartCoroutine(OnDiskClicked());
	}

	IEnumerator OnEmailClicked()
	{

		string DocumentsPath = Application.persistentDataPath;		
		yield return new WaitForSeconds(0.1f);
		// The recipient is left empty and Screenshot.png is attached. The file is the one written
		// by OnSnapShot.
		Prime31.EtceteraAndroid.showEmailComposer(string.Empty, emailTitle, emailMessage, true,DocumentsPath + "/Screenshot.png");
			
	}


	IEnumerator OnDiskClicked()
	{

		string DocumentsPath = Application.persistentDataPath;
		yield return new WaitForSeconds(1.0f);

		Prime31.EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
			
		if(!Directory.Exists(externalStorageDirectory + "/iStormAR/"))
		{
			Directory.CreateDirectory(externalStorageDirectory + "/iStormAR/");
		}

		yield return new WaitForSeconds(1.0f);
		
		string imagePath  = "file://" + Application.persistentDataPath + "/Screenshot.png";	
		filename = string.Format("{0}_{1:dd-MM-yy_HH.mm.s}.png","istormar",System.DateTime.Now);
		
		www = new WWW(imagePath);
		yield return www;
	
		File.WriteAllBytes(externalStorageDirectory + "/iStormAR/" + filename, www.bytes);

		yield return www.bytes;
			
		// The progress dialog is hidden whether or not the gallery save succeeds.
		Prime31.EtceteraAndroid.saveImageToGallery(externalStorageDirectory + "/iStormAR/" + filename,filename);
		Prime31.EtceteraAndroid.hideProgressDialog();

	}

	public void OnPicture() {
		StartCoroutine (OnSnapShot());
	}

	IEnumerator OnSnapShot() {
		Prime31.EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
		if (UICamera != null) {
			
			// Disabling the UI camera keeps the interface out of the captured frame.
			UICamera.SetActive(false);
			
			string DocumentsPath = Application.persistentDataPath;
			
			// The old screenshot is deleted first, so a stale image is not kept if this capture is
			// cut short.
			if (File.Exists (DocumentsPath + "/Screenshot.png")) {
				File.Delete (DocumentsPath + "/Screenshot.png");
				
			}
			
			// ReadPixels has to run after the frame has finished rendering, which is why it waits
			// for the end of the frame.
			yield return new WaitForEndOfFrame ();
						
			// The texture is screen-sized RGB24 with no mipmaps, and ReadPixels copies the whole
			// screen from (0,0) into it.
			Texture2D tex = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
			tex.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
			tex.Apply ();
			
			yield return new WaitForEndOfFrame ();
			
			byte[] bytes = tex.EncodeToPNG();
			// The texture is destroyed right after encoding, since only the PNG bytes are needed.
			Destroy(tex);
			
			File.WriteAllBytes(Application.persistentDataPath + "/Screenshot.png", bytes);
			
			UICamera.SetActive(true);
			// The UI camera is back on, and one frame passes before the snapshot object is told
			// the file is ready.
			yield return new WaitForEndOfFrame ();
			
			myImage.SendMessage ("OnScreenShot");		
		}
	}	

	
}
