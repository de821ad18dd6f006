/*
 * Trigger action that starts the assigned particle system when run. It ignores the amount
 * argument.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Trigger Actions/Play Particles Trigger Action")]
public class PlayParticlesTriggerAction : TriggerAction {

    public ParticleSystem Particles;

    public override void ExecuteAction(float amount = 0) {
        Particles.Play();
    }
}
