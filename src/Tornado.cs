/*
 * Drives a tornado effect. BeginTornado activates the animation object, plays ForceAnimation
 * forward and enables tap-to-move steering. EndTornado plays the animation backward, stops
 * steering and stops the particles 1.5 seconds later. Reset clears the particles and returns the
 * tornado to its starting position. AddTornadoElements starts storm particle systems by index, and
 * index 4 also strikes thunder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tornado: MonoBehaviour {

    //References
    public AnimationHandler tornadoAnimHandler;
    public ParticleSystem tornadoParticle;
    public ParticleSystem[] stormParticles;
    public ParticleSystem thunder;

    //Private data
    private Vector3 originalPosition;
    private Vector3 thunderOrigPos;
    private ForceGenerator[] forces;
    private bool isAnimationPlaying = false;
    private bool isActive=false;


    private TapToMoveSimple tapToMove;

    void Awake() {
        thunderOrigPos=thunder.transform.localPosition;
        originalPosition = transform.position;
        forces = GetComponentsInChildren<ForceGenerator>();
        if(tornadoAnimHandler == null) {
            tornadoAnimHandler=GetComponent<AnimationHandler>();
        }
        tapToMove=GetComponentInChildren<TapToMoveSimple>();

        // Steering stays off until BeginTornado enables it.
        tapToMove.enabled=false;
    }

    void OnEnable() {
        // Subscribing here and unsubscribing in OnDisable means the handler holds this callback
        // only while the component is enabled.
        tornadoAnimHandler.onAnimationEnd += AnimationEnd;
    }
    void OnDisable() {
        tornadoAnimHandler.onAnimationEnd -= AnimationEnd;
    }

    void AnimationEnd(string name) {
        
    }

    public void Reset() {
        for(int i = 0; i<stormParticles.Length; i++) {
            stormParticles[i].Clear(true);
        }

        tornadoParticle.Clear(true);

        tornadoAnimHandler.gameObject.SetActive(false);
        transform.position = originalPosition;
    }

    public void AddTornadoElements(int index) {
        if(index < stormParticles.Length) {
            stormParticles[index].Play();
        }
        if(index==4) {
            Thunder();
        }
    }

    public void Thunder() {
        // The integer overload of Random.Range excludes its upper bound, so each horizontal offset
        // is a whole number from -5 to 4.
        thunder.transform.localPosition = thunderOrigPos + new Vector3(Random.Range(-5, 5), 0.0f, Random.Range(-5, 5));
        thunder.Play();

    }
        
    public void BeginTornado() {
        tornadoAnimHandler.gameObject.SetActive(true);
        tornadoAnimHandler.GetComponent<Animation>()["ForceAnimation"].speed=1.0f;
        tornadoAnimHandler.GetComponent<Animation>()["ForceAnimation"].normalizedTime =0.0f;

        tornadoAnimHandler.PlayAnimation("ForceAnimation");
        tapToMove.enabled=true;
    }

    public void EndTornado() {
        // Speed -2 from normalizedTime 1 plays the clip backward at double rate, so it finishes in
        // half its length.
        tornadoAnimHandler.GetComponent<Animation>()["ForceAnimation"].speed=-2.0f;
        tornadoAnimHandler.GetComponent<Animation>()["ForceAnimation"].normalizedTime =1.0f;

        tornadoAnimHandler.PlayAnimation("ForceAnimation");
        tapToMove.StopMoving();
        tapToMove.enabled=false;
        
        StartCoroutine(StopTornadoParticle(1.5f));
    }

    IEnumerator StopTornadoParticle(float t) {
        yield return new WaitForSeconds (t);
        for(int i = 0; i<stormParticles.Length; i++)
		{
            // Stop(true) also stops child systems; the Clear(true) calls in Reset remove live
            // particles as well.
            stormParticles[i].Stop(true);
        }
        tornadoParticle.Stop(true);
    }
}
