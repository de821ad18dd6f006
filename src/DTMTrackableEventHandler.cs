/*
 * Times how long and how often one image target is seen, and keeps the running totals in
 * PlayerPrefs under the loaded scene's name. Start creates the stopwatch and registers with the
 * TrackableBehaviour, whose status changes are routed to OnTrackingFound or OnTrackingLost. Found
 * restarts the stopwatch and shows the child renderers and colliders; lost stops it, adds the
 * sighting to the totals and hides them again. OnDestroy closes a sighting that is still running
 * when the object is unloaded.
 */
using System.Diagnostics;
using UnityEngine;
using Vuforia;

/// <summary>
///     A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class DTMTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
  
    #region PRIVATE_MEMBER_VARIABLES

	private TrackableBehaviour mTrackableBehaviour;
	/// <summary>
	/// Set once any sighting has been counted; OnApplicationQuit counts a still-open sighting only
	/// while this is false.
	/// </summary>
	private bool savedHit = false;
	float timer = 0f;
	int counter = 0;
	Stopwatch s;

	/// <summary>
	/// The first OnTrackingLost call adds its sighting but does not write to PlayerPrefs; every
	/// later call does.
	/// </summary>
	bool firstRun = true;
    #endregion // PRIVATE_MEMBER_VARIABLES

	void Start ()
	{
		s = new Stopwatch ();
		timer = 0f;
		counter = 0;

		mTrackableBehaviour = GetComponent<TrackableBehaviour> ();
		if (mTrackableBehaviour) {
			mTrackableBehaviour.RegisterTrackableEventHandler (this);
		}
		firstRun = true;
	}

    #region PUBLIC_METHODS

    /// <summary>
    ///     Implementation of the ITrackableEventHandler function called when the
    ///     tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
		
			OnTrackingFound ();
			       
           
        } else
        {
			OnTrackingLost ();

        }
    }

	#endregion // PUBLIC_METHODS



	#region PRIVATE_METHODS

	void OnTrackingFound ()
	{

		s.Reset();
		s.Start();
		// While nothing has been counted yet, resume from the stored totals so they grow across
		// launches instead of restarting at zero.
		if(counter== 0){
			if (PlayerPrefs.HasKey (Application.loadedLevelName + "timer")) {
				timer = PlayerPrefs.GetFloat (Application.loadedLevelName + "timer");
			}
			if (PlayerPrefs.HasKey (Application.loadedLevelName + "counter")) {
				counter = PlayerPrefs.GetInt (Application.loadedLevelName + "counter");
			}
		}
		// Enable rendering:
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer> (true);
		// Passing true includes inactive children as well.
		Collider[] colliderComponents = GetComponentsInChildren<Collider> (true);
		foreach (Renderer component in rendererComponents) {
			component.enabled = true;
		}
		foreach (Collider component in colliderComponents) {
			component.enabled = true;
		}

		UnityEngine.Debug.Log ("Trackable " + mTrackableBehaviour.TrackableName + " found");
	}

	void OnTrackingLost ()
	{
		s.Stop();
		// ElapsedMilliseconds/1000 is integer division, so only whole seconds are added: 2500 ms
		// adds 2, and 900 ms adds nothing.
		timer = timer + s.ElapsedMilliseconds/1000;
		// A sighting of one second or less still adds its time but is not counted as a detection.
		if( s.ElapsedMilliseconds >1000){
			counter++;
			savedHit = true;
		}
		if (!firstRun) {
				UnityEngine.Debug.Log ("ImageTarget " + Application.loadedLevelName + " last detected duration : " + s.ElapsedMilliseconds / 1000 + " seconds.");
				UnityEngine.Debug.Log ("Detected " + counter + " times since application launch, total detected duration: " + timer + " seconds ");
				PlayerPrefs.SetFloat (Application.loadedLevelName + "timer", timer);
				PlayerPrefs.SetInt (Application.loadedLevelName + "counter", counter);
		}
				
				
		firstRun = false;
		// Disable rendering:
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer> (true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider> (true);
		foreach (Renderer component in rendererComponents) {
			component.enabled = false;
		}

		foreach (Collider component in colliderComponents) {
			component.enabled = false;
		}



		UnityEngine.Debug.Log ("Trackable " + mTrackableBehaviour.TrackableName + " lost");
	}

	void OnApplicationQuit(){
		if (s.ElapsedMilliseconds > 1000 && !savedHit) {
			counter++ ;
		}
	}
	/// <summary>
	/// Mirrors OnTrackingLost so a sighting still running at unload is added and saved. The null
	/// check covers the case where Start never ran; a stopped sighting was added when it was lost.
	/// </summary>
	void OnDestroy(){
		if (s != null && s.IsRunning) {
			s.Stop(); 
			timer = timer + s.ElapsedMilliseconds/1000;
			if( s.ElapsedMilliseconds >1000){
				counter++;
				savedHit = true;
			}

			if (!firstRun) {
				UnityEngine.Debug.Log ("ImageTarget " + Application.loadedLevelName + " last detected duration : " + s.ElapsedMilliseconds / 1000 + " seconds.");
				UnityEngine.Debug.Log ("Detected " + counter + " times since application launch, total detected duration: " + timer + " seconds ");
				PlayerPrefs.SetFloat (Application.loadedLevelName + "timer", timer);
				PlayerPrefs.SetInt (Application.loadedLevelName + "counter", counter);
			}
			firstRun = false;
		}

	}
	#endregion // PRIVATE_METHODS
}
