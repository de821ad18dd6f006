/*
 * Shows or hides an image target's child renderers, colliders and NGUI panels as Vuforia tracking
 * is found or lost, freezing time and pausing audio while it is lost. It also counts sightings
 * longer than a second and the whole seconds seen, saving both per target name in PlayerPrefs.
 * Start registers with the TrackableBehaviour and then forces the lost state, so content begins
 * hidden and paused.
 */
using UnityEngine;

/// <summary>
/// NGUI TrackableEventHandler
/// </summary>
public class NGUIDefaultTrackableEventHandler : MonoBehaviour, Vuforia.ITrackableEventHandler
{
	#region PRIVATE_MEMBER_VARIABLES
	
	private Vuforia.TrackableBehaviour mTrackableBehaviour;
	
	
	/// <summary>
	/// Once OnTrackingLost has counted any sighting, OnApplicationQuit adds no count.
	/// </summary>
	private bool savedHit = false;
	/// <summary>
	/// Total whole seconds this target has been seen, including saved earlier sessions.
	/// </summary>
	private float timer = 0f;
	private int counter = 0;
	private System.Diagnostics.Stopwatch s;
	private bool firstRun = true;
	
	#endregion // PRIVATE_MEMBER_VARIABLES
	
	
	
	#region UNTIY_MONOBEHAVIOUR_METHODS
	
	void Start()
	{
		s = new System.Diagnostics.Stopwatch();
		
		timer = 0f;
		counter = 0;
		

		mTrackableBehaviour = GetComponent<Vuforia.TrackableBehaviour>();
		
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
		
		// The stopwatch was created but not started, so this adds 0 seconds and counts nothing.
		OnTrackingLost();
	}
	
	#endregion // UNTIY_MONOBEHAVIOUR_METHODS
	
	
	
	#region PUBLIC_METHODS

	/// <summary>
	/// Implementation of the ITrackableEventHandler function called when the
	/// tracking state changes.
	/// </summary>
	public void OnTrackableStateChanged(
		Vuforia.TrackableBehaviour.Status previousStatus,
		Vuforia.TrackableBehaviour.Status newStatus)
	{
		// Detected, tracked and extended-tracked all count as found; any other status hides the
		// content.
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

	#endregion // PUBLIC_METHODS
	
	
	
	#region PRIVATE_METHODS
	

	void OnTrackingFound()
	{
		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
		Collider[] colliderComponents = GetComponentsInChildren<Collider>();
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		
		// Timing restarts from zero for each sighting.
		s.Reset();
		s.Start();
		firstRun = false;
		// Saved totals load only while counter is 0, so they are read on the first found event; a
		// saved counter of 0 means they are read again next time.
		if (counter == 0)
		{
			if (PlayerPrefs.HasKey(mTrackableBehaviour.TrackableName+"timer"))
				timer = PlayerPrefs.GetFloat(mTrackableBehaviour.TrackableName+"timer");
			if (PlayerPrefs.HasKey(mTrackableBehaviour.TrackableName+"counter"))
				counter = PlayerPrefs.GetInt(mTrackableBehaviour.TrackableName+"counter");
		}
		
		// Enable rendering:
		foreach (Renderer component in rendererComponents)
			component.enabled = true;
		
		// Enable colliders:
		foreach (Collider component in colliderComponents)
			component.enabled = true;
		
		// Enable panels:
		foreach (UIPanel panel in panels)
			panel.enabled = true;
		
		foreach (UIButton button in buttons)
			button.UpdateColor(true);
		
		// Resumes the game time that OnTrackingLost froze.
		Time.timeScale = 1;
		AudioLogic.UnPauseAllAudio();
		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
	}
	
	
	void OnTrackingLost()
	{
		Time.timeScale = 0;
		AudioLogic.PauseAllAudio(false);
		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
		Collider[] colliderComponents = GetComponentsInChildren<Collider>();
		
		
		s.Stop();
		// Integer division drops the fraction: 2500 ms adds 2 seconds, 900 ms adds 0.
		timer += s.ElapsedMilliseconds/1000;
		// Only a sighting lasting over one second counts.
		if (s.ElapsedMilliseconds > 1000)
		{
			counter++;
			savedHit = true;
		}
		// Calls before any sighting (from Start and the tracker's first status) log and save
		// nothing.
		if (!firstRun)
		{
			Debug.Log("ImageTarget " + mTrackableBehaviour.TrackableName + " last detected duration : "+ s.ElapsedMilliseconds/1000 + " seconds.");
			Debug.Log("Detected "+ counter +" times since application launch, total detected duration: "+ timer+" seconds ");
				          
			PlayerPrefs.SetFloat(mTrackableBehaviour.TrackableName+"timer", timer);
			PlayerPrefs.SetInt(mTrackableBehaviour.TrackableName+"counter", counter);
		}
		// Disable rendering:
		foreach (Renderer component in rendererComponents)
			component.enabled = false;
		
		// Disable colliders:
		foreach (Collider component in colliderComponents)
			component.enabled = false;
		
		// Disable panels:
		foreach (UIPanel panel in panels)
			panel.enabled = false;
		
		

		
		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
	}
	
	void OnApplicationQuit()
	{
		
		// A sighting still running at quit that exceeds one second is counted unless savedHit is
		// set; this increment is not written to PlayerPrefs here.
		if (s.ElapsedMilliseconds > 1000 && !savedHit)
		{
			counter++;
		}
	}
	
	#endregion // PRIVATE_METHODS
}
