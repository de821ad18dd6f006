using UnityEngine;

/// <summary>
/// Plays one clip at a time and raises onAnimationEnd once, when that clip stops.
/// </summary>
[RequireComponent (typeof (Animation))]
public class AnimationHandler : MonoBehaviour 
{
	private bool ableToPlay;
	
	#region Events
	//Establish the variables and data types of the events to be fired
	public delegate void OnAnimationEnd (string finishedAnimation);
	public event OnAnimationEnd onAnimationEnd;
	#endregion
	
	void Update()
	{
		// Polled every frame. The event fires on the first frame nothing plays and carries the
		// current clip name.
		if (!GetComponent<Animation>().isPlaying)
		{
			//Animation has finished!
			if (ableToPlay)
			{
				ableToPlay = false;
				if (onAnimationEnd != null)
				{
					onAnimationEnd(GetComponent<Animation>().clip.name);
				}
			}
		}
	}
	
	public bool PlayAnimation (string clipName)
	{
		// A new clip is refused, with false, until the previous one ends or is stopped.
		if (!ableToPlay)
		{
			ableToPlay = true;
			GetComponent<Animation>().clip = GetComponent<Animation>()[clipName].clip;
			GetComponent<Animation>().Play();
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public bool PlayReverseAnimation (string clipName, float speed)
	{
		if (!ableToPlay)
		{
			ableToPlay = true;
			GetComponent<Animation>().clip = GetComponent<Animation>()[clipName].clip;
			// This speed stays on that state, so later PlayAnimation calls on it use it too.
			GetComponent<Animation>()[clipName].speed = speed;
			GetComponent<Animation>().Play();
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void StopAnimation()
	{
		//Stopping animation can be used for time-sensitive cinematics (i.e. a character points out an object then moves on)
		GetComponent<Animation>().Stop();
		// Clearing the flag here means Update never raises onAnimationEnd for the stopped clip.
		ableToPlay = false;
	}
}
