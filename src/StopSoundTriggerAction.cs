/*
 * Trigger action that stops the assigned AudioSource when run. It does not use the amount passed
 * in.
 */
using UnityEngine;

[AddComponentMenu("Physics Tool Bag/Force Trigger Actions/Stop Sound Trigger Action")]
[ExecuteInEditMode]
public class StopSoundTriggerAction : TriggerAction{

    public AudioSource Sound;

    public override void ExecuteAction(float amount = 1.0f) {
        Sound.Stop();
    }
}
