using UnityEngine;

public class cameraEnabler : MonoBehaviour {
	
	private string OSVersion;
	public string sceneToLoad;
	
	// Use this for initialization
	void Awake () {
		
		OSVersion = SystemInfo.operatingSystem;
		
	}
	
	// Use this for initialization
	void Start () {
		// Empty title and message. Application.LoadLevel then loads sceneToLoad synchronously.
		Prime31.EtceteraAndroid.showProgressDialog (string.Empty, string.Empty);
		Application.LoadLevel (sceneToLoad);
	}
}
