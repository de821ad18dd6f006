/*
 * Plays one extinguish sound, picked at random, when the smoke object starts.
 */
using UnityEngine;

public class SmokeParticles : MonoBehaviour {

public AudioClip[] extinguishSounds;

void Start (){
    GetComponent<AudioSource>().clip = extinguishSounds[Random.Range(0, extinguishSounds.Length)];
    GetComponent<AudioSource>().Play();
}

}
