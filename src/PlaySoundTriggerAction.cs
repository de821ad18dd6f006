/*
 * Trigger action that plays the assigned AudioSource when run. It ignores the amount argument.
 */
using UnityEngine;

[AddComponentMenu("Physics Tool Bag/Force Trigger Actions/Play Sound Trigger Action")]
[ExecuteInEditMode]
public class PlaySoundTriggerAction : TriggerAction{

    public AudioSource Sound;

    public override void ExecuteAction(float amount = 1.0f) {
        Sound.Play();
    }
}
