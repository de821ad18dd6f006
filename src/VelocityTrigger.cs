/*
 * Checks a rigidbody's linear speed every frame and runs its TriggerAction components when the
 * speed is strictly above MinVelocity and strictly below MaxVelocity. Each bound applies only if
 * its Use flag is set. The two bounds are tested independently, so with neither flag set the test
 * always passes and the actions fire on the first frame.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Triggers/Velocity Trigger")]
public class VelocityTrigger : MonoBehaviour { 

    public float MinVelocity;
    public bool UseMinVelocity;
    public float MaxVelocity;
    public bool UseMaxVelocity;
    public Rigidbody RigidbodyHandler;
    public TriggerAction[] TriggerActions;
    public bool TriggerOnce;
    public bool ContinuallyTrigger;
    public bool IsTriggered;

    private void Awake() {
        if (RigidbodyHandler == null) {
            RigidbodyHandler = GetComponent<Rigidbody>();
        }

        if (TriggerActions == null) {
            TriggerActions = new TriggerAction[0];
        }
        IsTriggered = false;
    }

    private void Update() {
        bool triggered = true;
        if(TriggerOnce && IsTriggered) {
            return;
        }
        if (UseMinVelocity) {
            // A speed equal to the bound fails: with MinVelocity 2, a speed of exactly 2 does not
            // trigger.
            if (RigidbodyHandler.velocity.magnitude <= MinVelocity) {
                triggered = false;
            }
        }
        if (UseMaxVelocity) {
            if (RigidbodyHandler.velocity.magnitude >= MaxVelocity) {
                triggered = false;
            }
        }

        if (triggered) {
            if (!ContinuallyTrigger && !IsTriggered) {
                ExecuteTriggers();
            } else if(ContinuallyTrigger) {
                ExecuteTriggers();
            }
            // Stays true while the speed remains in range, which blocks repeat firings unless
            // ContinuallyTrigger is set. Leaving the range clears it.
            IsTriggered = true;
        } else if (IsTriggered) {
            IsTriggered = false;
        }
    }

    private void ExecuteTriggers() {
        IsTriggered = true;
        for (int i = 0; i < TriggerActions.Length; i++) {
            TriggerActions[i].ExecuteAction(0f);
        }
    }
}
