/*
 * Holds serializable settings for one audio event, keyed by its clip name.
 */
using UnityEngine;

[System.Serializable]
public class AudioEvent
{
	public string clipName = null;
	public AudioEmitterOption emitSoundAt;
	public AudioSet audioSetOverride = null;
	public bool toggleAudioSetOverride = false;
	public int maxCapped;
}
