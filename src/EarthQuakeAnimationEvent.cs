/*
 * Plays particle, glass-fade and sound effects chosen by which named clip the attached Animation
 * is playing. StartSmoke and EndImplosion are coroutines that run only when iterated, for instance
 * through StartCoroutine, and space their steps by waitTime.
 */
using UnityEngine;
using System.Collections;

public class EarthQuakeAnimationEvent : MonoBehaviour {


	public ParticleSystem[] 	dust;
	public ParticleSystem 		dustOnCam;
	public ParticleSystem[] 	smoke;

	public TweenAlpha 			bottomLeftGlass, topGlass, centerGlass;
	public string 	 			glassCrashOne, glassCrashTwo, glassCrashThree;

	public float 				waitTime = 0.6f;
	private void Awake()
	{
		// Replaces any inspector value with the particle system on the object named DustStorm.
		dustOnCam = GameObject.Find("DustStorm").GetComponent<ParticleSystem>();
	}

	public IEnumerator StartSmoke()
	{
		if(GetComponent<Animation>().IsPlaying("five"))
		{
			dust[0].gameObject.SetActive(true);
			smoke[0].Play();
		}
		else if(GetComponent<Animation>().IsPlaying("eight"))
		{
			bottomLeftGlass.PlayForward();
			topGlass.PlayForward();

			// Each crash sound waits the same delay as its glass tween.
			AudioLogic.PlayDelayed(bottomLeftGlass.delay,glassCrashOne,0,false,null);
			AudioLogic.PlayDelayed(topGlass.delay,glassCrashTwo,0,false,null);

			smoke[0].Play();
			smoke[1].Play();
			dust[0].gameObject.SetActive(true);

			yield return new WaitForSeconds(waitTime);
			
			dust[1].gameObject.SetActive(true);

			// Nothing follows, so this only lengthens the coroutine, by 4.2 s at the default 0.6.
			yield return new WaitForSeconds(waitTime*7);
		}
		else if(GetComponent<Animation>().IsPlaying("nine"))
		{
			bottomLeftGlass.PlayForward();
			topGlass.PlayForward();
			centerGlass.PlayForward();

			AudioLogic.PlayDelayed(bottomLeftGlass.delay,glassCrashOne,0,false,null);
			AudioLogic.PlayDelayed(topGlass.delay,glassCrashTwo,0,false,null);
			AudioLogic.PlayDelayed(centerGlass.delay,glassCrashThree,0,false,null);

			for(int i = 0; i < smoke.Length; i++)
			{
				smoke[i].Play();

				// dust may be shorter than smoke; with three smoke and two dust, the last step
				// plays smoke only.
				if(i < dust.Length)
				{
					dust[i].gameObject.SetActive(true);
				}
				
				yield return new WaitForSeconds(waitTime);
			}
		}
	}
	
	public void StartImplosion()
	{
		if(GetComponent<Animation>().IsPlaying("nine"))
		{
			dustOnCam.Play(true);
			Debug.Log("StartImplosion");
		}
	}
	
	public IEnumerator EndImplosion()
	{
		Debug.Log("EndImplosion");
		
		for(int i = 0; i < dust.Length; i++)
		{
			dust[i].Stop(true);
			// With three dust systems at 0.6 s each, the camera dust stops after 1.8 s.
			yield return new WaitForSeconds(waitTime);
		}

		if(dustOnCam.isPlaying)
			dustOnCam.Stop(true);
	}
}
