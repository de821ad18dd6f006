/*
 * Trigger action that stops the assigned particle system when run. It ignores the amount argument.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Trigger Actions/Stop Particles Trigger Action")]
public class StopParticlesTriggerAction : TriggerAction {

    public ParticleSystem Particles;

    public override void ExecuteAction(float amount = 0) {
        Particles.Stop();
    }
}
