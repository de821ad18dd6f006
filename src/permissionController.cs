/*
 * Loads the scene named by sceneToLoad as soon as Start runs; the other handlers have empty
 * bodies.
 */
using UnityEngine;

public class permissionController : MonoBehaviour {
	public string sceneToLoad;
	string dontAllow;
	string OK;
	string important;
	string mainWarning;

	void Awake() {

	}

	void OnEnable () {

	}
	
	void OnDisable () {

	}

	void Start()
	{
		Application.LoadLevel(sceneToLoad);
	}

	public void OnPermissionButtonClicked(string buttonTitle)
	{
		if(buttonTitle == "OK" )
		{
		}
	}
}
