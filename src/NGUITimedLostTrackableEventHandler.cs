/*
 * Hides an image target's NGUI content, freezes time and pauses audio only after tracking has been
 * lost for waitBeforeLost seconds, so brief dropouts don't make it flicker. A found event during
 * that wait clears isTracking, which the waiting coroutine checks after its delay and then skips
 * the hide. Start schedules a hide with no delay so content begins hidden.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// NGUI TrackableEventHandler
/// </summary>
public class NGUITimedLostTrackableEventHandler : MonoBehaviour,
Vuforia.ITrackableEventHandler
{
	#region PRIVATE_MEMBER_VARIABLES
	
	Vuforia.TrackableBehaviour mTrackableBehaviour;
	
	/// <summary>
	/// True while a hide is pending; the found handler and the hide coroutine both clear it.
	/// </summary>
	bool isTracking;
	
	/// <summary>
	/// Seconds of grace after a loss before content is hidden.
	/// </summary>
	public float waitBeforeLost=1.0f;
	
	#endregion // PRIVATE_MEMBER_VARIABLES
	
	
	
	#region UNTIY_MONOBEHAVIOUR_METHODS
	
	void Start()
	{
		mTrackableBehaviour = GetComponent<Vuforia.TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
		
		//Initial lost on start;
		StartCoroutine(TrackingLostHandler(0.0f));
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
		// Unlike the default handler, EXTENDED_TRACKED counts as lost here.
		if (newStatus == Vuforia.TrackableBehaviour.Status.DETECTED ||
		    newStatus == Vuforia.TrackableBehaviour.Status.TRACKED)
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
		// With no hide pending, content is shown and time and audio resume.
		if (!isTracking)
		{
			Time.timeScale = 1;
			// Always call GetComponentsInChildren because it needs to include disabled renderers, etc.
			UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
			Collider[] colliderComponents = GetComponentsInChildren<Collider>();
			UIButton[] buttons = GetComponentsInChildren<UIButton>();
			
			// Enable rendering:
			foreach (Renderer component in rendererComponents)
				component.enabled = true;
			
			// Enable colliders:
			foreach (Collider component in colliderComponents)
				component.enabled = true;
			
			// Enable panels:
			foreach (UIPanel panel in panels)
				panel.enabled = true;
			
			// Enable buttons
			foreach (UIButton button in buttons)
				button.UpdateColor(true);
			
			AudioLogic.UnPauseAllAudio();
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		}
		else
		{
			StopCoroutine("TrackingLostHandler");
			// Clearing the flag makes the waiting coroutine skip its hide, so content that was
			// never hidden stays shown.
			isTracking = false;
		}

	}

	void OnApplicationQuit()
	{
		// Stops any pending hide so it doesn't run during shutdown.
		StopAllCoroutines();
	}
	void OnTrackingLost()
	{
		// Unity can't start a coroutine on an inactive object, so no delayed hide is scheduled
		// then.
		if (this.gameObject.activeSelf)
			StartCoroutine(TrackingLostHandler(waitBeforeLost));
	}
	
	
	IEnumerator TrackingLostHandler(float t)
	{
		// Marks a hide as pending; a found event arriving during the wait clears it.
		isTracking = true;
		yield return new WaitForSeconds(t);
		// If tracking has not been change, deactivate
		if (isTracking)
		{
			// Disabled trackables, etc
			UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
			Collider[] colliderComponents = GetComponentsInChildren<Collider>();
			
			// Disable panels
			foreach (UIPanel panel in panels)
				panel.enabled = false;
			
			// Disable rendering:
			foreach (Renderer component in rendererComponents)
				component.enabled = false;
			
			// Disable colliders:
			foreach (Collider component in colliderComponents)
				component.enabled = false;
			
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
			isTracking = false;
			// Time is frozen only after the delay has passed.
			Time.timeScale = 0;
			AudioLogic.PauseAllAudio(false);
		}
	}
	
	#endregion // PRIVATE_METHODS
}
