/*
 * Loads the configured scene the first time the Vuforia target on this GameObject is detected or
 * tracked. It also turns the target's child renderers and colliders on or off as tracking is found
 * or lost. Start registers this handler with the TrackableBehaviour on the same GameObject; if
 * there is none, no callbacks arrive.
 */
using UnityEngine;
using System.Collections;

public class LoaderTrackableEventHandler : MonoBehaviour, Vuforia.ITrackableEventHandler {

    public string sceneToLoad;

    private Vuforia.TrackableBehaviour mTrackableBehaviour;
    private bool loading;

    void Start()
    {
		Prime31.EtceteraAndroid.hideProgressDialog();

        mTrackableBehaviour = GetComponent<Vuforia.TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(
                                    Vuforia.TrackableBehaviour.Status previousStatus,
                                    Vuforia.TrackableBehaviour.Status newStatus)
    {
        // These three statuses count as found; every other status, including NOT_FOUND, hides the
        // target.
        if (newStatus == Vuforia.TrackableBehaviour.Status.DETECTED ||
            newStatus == Vuforia.TrackableBehaviour.Status.TRACKED ||
            newStatus == Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    private void OnTrackingFound()
    {
        // Load the Main Scene, once: a later status change while it loads starts no second load.
        if (!loading)
        {
            loading = true;
            StartCoroutine(DelayedSceneLoad(sceneToLoad));
        }

        // Enable rendering:
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Enable renderers:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }


    private void OnTrackingLost()
    {
        // Disable rendering:
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Disable renderers:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }

	IEnumerator DelayedSceneLoad(string sceneName)
	{
		// Shows an empty progress dialog, which GameCtrl.Start hides in the loaded scene. The
		// frame waits that follow let the dialog appear before the load begins.
		Prime31.EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
		yield return 0;

		yield return new WaitForSeconds(0);
		
		Debug.Log("Loading: " + sceneToLoad);
		float asyncStartTime = Time.realtimeSinceStartup;

		AsyncOperation async = Application.LoadLevelAsync(sceneToLoad);
		yield return async;
	}
}
