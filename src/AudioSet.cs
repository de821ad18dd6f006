using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene's set of clips that AudioLogic plays by clip name. Enabled sets list themselves in sets.
/// </summary>
public class AudioSet : MonoBehaviour {

	public AudioClip[] clips;

	internal static readonly List<AudioSet> sets = new List<AudioSet>();

	void OnEnable() {
		sets.Add(this);
	}

	void OnDisable() {
		sets.Remove(this);
	}
}
