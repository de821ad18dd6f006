using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clips of the scene's AudioSets by name. Each sound gets an object of its own with an
/// AudioSource, removed when a clip that does not loop ends or when the sound is stopped. A hidden
/// AudioLogic object, kept across scene loads, runs the delays and fades.
/// </summary>
public class AudioLogic : MonoBehaviour {

	static AudioLogic runner;
	static readonly List<AudioSource> sounds = new List<AudioSource>();
	static bool paused;

	public static void Play(string clipName, float fadeIn, bool loop) {
		Begin(0f, clipName, null, null, fadeIn, loop);
	}

	/// <summary>
	/// Plays the clip once at a world position.
	/// </summary>
	public static void Play(string clipName, Vector3 position) {
		AudioSource source = Begin(0f, clipName, null, null, 0f, false);
		if (source != null) {
			source.transform.position = position;
		}
	}

	/// <summary>
	/// Plays after delay seconds. The clip is taken from audioSet, or from any set when it is null.
	/// </summary>
	public static void PlayDelayed(float delay, string clipName, float fadeIn, bool loop, AudioSet audioSet) {
		Begin(delay, clipName, audioSet, null, fadeIn, loop);
	}

	/// <summary>
	/// Plays after delay seconds on an object that is a child of follow, so the sound moves with it.
	/// </summary>
	public static void PlayDelayed(float delay, string clipName, Transform follow, float fadeIn, bool loop) {
		Begin(delay, clipName, null, follow, fadeIn, loop);
	}

	/// <summary>
	/// Fades every sound of the clip out over fadeOut seconds and removes it. A sound still waiting for
	/// its delay never starts.
	/// </summary>
	public static void Stop(string clipName, float fadeOut) {
		foreach (AudioSource source in sounds.ToArray()) {
			if (source && source.clip.name == clipName) {
				sounds.Remove(source);
				runner.StartCoroutine(FadeOut(source, fadeOut));
			}
		}
	}

	/// <summary>
	/// Pauses every sound until UnPauseAllAudio; with stop set, every sound is stopped and removed instead.
	/// </summary>
	public static void PauseAllAudio(bool stop) {
		foreach (AudioSource source in sounds.ToArray()) {
			if (!source) {
				continue;
			}
			if (stop) {
				sounds.Remove(source);
				Destroy(source.gameObject);
			} else {
				source.Pause();
			}
		}
		paused = !stop;
	}

	public static void UnPauseAllAudio() {
		paused = false;
		foreach (AudioSource source in sounds) {
			if (source) {
				source.UnPause();
			}
		}
	}

	static AudioSource Begin(float delay, string clipName, AudioSet audioSet, Transform follow, float fadeIn, bool loop) {
		AudioClip clip = FindClip(clipName, audioSet);
		if (clip == null) {
			Debug.LogWarning("AudioLogic: no clip named " + clipName + " in the audio sets");
			return null;
		}
		if (!runner) {
			runner = new GameObject("AudioLogic").AddComponent<AudioLogic>();
			DontDestroyOnLoad(runner.gameObject);
		}
		// Sounds of an earlier scene are gone with it.
		sounds.RemoveAll(s => !s);
		AudioSource source = new GameObject("Audio " + clipName).AddComponent<AudioSource>();
		if (follow != null) {
			source.transform.parent = follow;
			source.transform.localPosition = Vector3.zero;
		}
		source.clip = clip;
		source.loop = loop;
		sounds.Add(source);
		runner.StartCoroutine(Run(source, delay, fadeIn));
		return source;
	}

	static AudioClip FindClip(string clipName, AudioSet audioSet) {
		foreach (AudioSet set in audioSet != null ? new List<AudioSet> { audioSet } : AudioSet.sets) {
			foreach (AudioClip clip in set.clips) {
				if (clip != null && clip.name == clipName) {
					return clip;
				}
			}
		}
		return null;
	}

	// Stop takes a sound off the list, which ends its run here.
	static bool Alive(AudioSource source) {
		return source && sounds.Contains(source);
	}

	static IEnumerator Run(AudioSource source, float delay, float fadeIn) {
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}
		if (!Alive(source)) {
			yield break;
		}
		source.volume = fadeIn > 0f ? 0f : 1f;
		source.Play();
		if (paused) {
			source.Pause();
		}
		for (float t = 0f; t < fadeIn && Alive(source); t += Time.deltaTime) {
			source.volume = t / fadeIn;
			yield return null;
		}
		if (!Alive(source)) {
			yield break;
		}
		source.volume = 1f;
		while (Alive(source) && (source.loop || source.isPlaying || paused)) {
			yield return null;
		}
		if (Alive(source)) {
			sounds.Remove(source);
			Destroy(source.gameObject);
		}
	}

	static IEnumerator FadeOut(AudioSource source, float fadeOut) {
		float start = source.volume;
		for (float t = 0f; t < fadeOut && source; t += Time.deltaTime) {
			source.volume = start * (1f - t / fadeOut);
			yield return null;
		}
		if (source) {
			Destroy(source.gameObject);
		}
	}
}
