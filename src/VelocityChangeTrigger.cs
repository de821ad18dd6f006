/*
 * Fires TriggerAction components based on how much a rigidbody's velocity and angular velocity
 * changed across a window of CalculationSpan physics steps. Awake fills two arrays with the
 * starting values. Each FixedUpdate shifts both arrays down one slot, appends the current values
 * and takes newest minus oldest. Once enough time has passed to fill the window, every enabled
 * bound must hold for the actions to fire. The largest differences seen are kept for reading
 * through the properties.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Triggers/Velocity Change Trigger")]
public class VelocityChangeTrigger : MonoBehaviour { 
  
    public int CalculationSpan;
    public float MinVelocityChange;
    public bool UseMinVelocityChange;
    public float MaxVelocityChange;
    public bool UseMaxVelocityChange;
    public float MinAngularVelocityChange;
    public bool UseMinAngularVelocityChange;
    public float MaxAngularVelocityChange;
    public bool UseMaxAngularVelocityChange;
    public TriggerAction[] TriggerActions;
    public Rigidbody RigidbodyHandler;
    public bool TriggerOnce;
    public bool ContinuallyTrigger;
    public bool IsTriggered;

    private Vector3[] velocityCache;
    private Vector3[] angularVelocityCache;
    private Vector3 vDiff;
    private Vector3 avDiff;
    private float maxLoggedVDiff;
    private float maxLoggedAVDiff;
    private float startTime;

    private void Awake() {
        if (RigidbodyHandler == null) {
            RigidbodyHandler = GetComponent<Rigidbody>();
        }
        
        if (TriggerActions == null) {
            TriggerActions = new TriggerAction[0];
        }        
        
        // Sized once here, while FixedUpdate indexes by CalculationSpan, so that value must stay
        // the same afterwards and be at least 1.
        velocityCache = new Vector3[CalculationSpan];
        angularVelocityCache = new Vector3[CalculationSpan];
        
        // Prefilling with the starting values keeps early differences at zero instead of measuring
        // against zero vectors.
        for (int i = 0; i < CalculationSpan; i++) {
            velocityCache[i] = RigidbodyHandler.velocity;
            angularVelocityCache[i] = RigidbodyHandler.angularVelocity;
        }
        IsTriggered = false;
        startTime = Time.time;
    }

    public float AngularVelocityDifference {
        get { return avDiff.magnitude; }
    }

    public float VelocityDifference {
        get { return vDiff.magnitude; }
    }

    public float MaxLoggedVDiff {
        get { return maxLoggedVDiff; }
    }

    public float MaxLoggedAVDiff {
        get { return maxLoggedAVDiff; }
    }

    private void FixedUpdate() {
        int i;
        int c = CalculationSpan - 1;
        bool triggered = true;
        if (TriggerOnce && IsTriggered) {
            return;
        }
        for (i = 0; i < c; i++) {
            velocityCache[i] = velocityCache[i + 1];
            angularVelocityCache[i] = angularVelocityCache[i + 1];
        }
        velocityCache[c] = RigidbodyHandler.velocity;
        angularVelocityCache[c] = RigidbodyHandler.angularVelocity;
        // Spans CalculationSpan - 1 steps: with a span of 5, this is the newest value minus the
        // one from four steps earlier.
        vDiff = velocityCache[c] - velocityCache[0];
        avDiff = angularVelocityCache[c] - angularVelocityCache[0];
        // Nothing here resets these peaks, so they record the largest change since Awake,
        // including the warm-up.
        maxLoggedVDiff = (vDiff.magnitude > maxLoggedVDiff) ? vDiff.magnitude : maxLoggedVDiff;
        maxLoggedAVDiff = (avDiff.magnitude > maxLoggedAVDiff) ? avDiff.magnitude : maxLoggedAVDiff;
        // Waits until the window would have filled: with a 0.02 s fixed step and a span of 5,
        // checks begin after 0.1 s.
        if (Time.time > Time.fixedDeltaTime * CalculationSpan + startTime) {
            // Each bound excludes its end: a difference equal to the bound fails. With no bounds
            // enabled, every step passes.
            if (UseMinVelocityChange && vDiff.magnitude <= MinVelocityChange) {
                triggered = false;
            }
            if (UseMaxVelocityChange && vDiff.magnitude >= MaxVelocityChange) {
                triggered = false;
            }
            if (UseMinAngularVelocityChange && avDiff.magnitude <= MinAngularVelocityChange) {
                triggered = false;
            }
            if (UseMaxAngularVelocityChange && avDiff.magnitude >= MaxAngularVelocityChange) {
                triggered = false;
            }
            if (triggered) {
                if (!ContinuallyTrigger && !IsTriggered) {
                    ExecuteTriggers();
                } else if (ContinuallyTrigger) {
                    ExecuteTriggers();
                }
                // IsTriggered stays true while the bounds hold, so repeat firings are blocked
                // unless ContinuallyTrigger is set. A failing step clears it.
                IsTriggered = true;
            } else if (IsTriggered) {
                IsTriggered = false;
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
