/*
 * Watches a rigidbody's angular speed every frame and runs its TriggerAction components when that
 * speed lies within the enabled bounds, which include their end values. Update tests both bounds
 * together, or whichever single one is enabled. It clears IsTriggered whenever the test fails and
 * calls ExecuteTriggers when it passes. ExecuteTriggers sets IsTriggered and calls each action
 * with an amount of 0.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Triggers/Angular Velocity Trigger")]
public class AngularVelocityTrigger : MonoBehaviour {    

    public float MinAngularVelocity;
    public bool UseMinAngularVelocity;
    public float MaxAngularVelocity;
    public bool UseMaxAngularVelocity;
    public Rigidbody RigidbodyHandler;
    public TriggerAction[] TriggerActions;
    public bool TriggerOnce;
    public bool ContinuallyTrigger;
    /// <summary>
    /// Acts as edge memory: while true, a trigger without ContinuallyTrigger does not fire again
    /// until the speed leaves the band and clears it.
    /// </summary>
    public bool IsTriggered;

    private void Awake() {
        if (RigidbodyHandler == null) {
            RigidbodyHandler = GetComponent<Rigidbody>();
        }
        if (TriggerActions == null) {
            // This default holds no actions until one is assigned.
            TriggerActions = new TriggerAction[0];
        }
        IsTriggered = false;
    }

    private void Update() {
        bool triggered = false;
        // With TriggerOnce, the first firing stops all later checks and resets.
        if (TriggerOnce && IsTriggered) {
            return;
        }
        // Both bounds include their ends: with Min 2 and Max 5, speeds of exactly 2 or 5 pass.
        // With neither Use flag set, nothing ever fires.
        if (UseMinAngularVelocity && UseMaxAngularVelocity) {
            if ((RigidbodyHandler.angularVelocity.magnitude >= MinAngularVelocity) &&
                (RigidbodyHandler.angularVelocity.magnitude <= MaxAngularVelocity)) {
                triggered = true;
            } else {
                IsTriggered = false;
            }
        } else if (UseMinAngularVelocity) {
            if (RigidbodyHandler.angularVelocity.magnitude >= MinAngularVelocity) {
                triggered = true;
            } else {
                IsTriggered = false;
            }
        } else if (UseMaxAngularVelocity) {
            if (RigidbodyHandler.angularVelocity.magnitude <= MaxAngularVelocity) {
                triggered = true;
            } else {
                IsTriggered = false;
            }
        }
        if (triggered) {
            if (!ContinuallyTrigger && !IsTriggered) {
                ExecuteTriggers();
            } else if (ContinuallyTrigger) {
                ExecuteTriggers();
            }
        }
    }

    private void ExecuteTriggers() {
        IsTriggered = true;
        for (int i = 0; i < TriggerActions.Length; i++) {
            TriggerActions[i].ExecuteAction(0f);
        }
    }
}
