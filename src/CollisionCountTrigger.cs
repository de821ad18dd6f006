/*
 * Counts the collisions the rigidbody enters and runs its TriggerAction components when that count
 * lies within the enabled bounds, which include their end values. OnCollisionEnter only increments
 * CollisionCount, which Awake resets to zero and nothing here lowers. Update tests the count every
 * frame, clears IsTriggered when the count is outside the bounds, and fires through
 * ExecuteTriggers when it is inside.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Triggers/Collision Count Trigger")]
public class CollisionCountTrigger : MonoBehaviour { 

    public int MinTriggerCount;
    public bool UseMinTriggerCount;
    public int MaxTriggerCount;
    public bool UseMaxTriggerCount;
    public int CollisionCount = 0;
    public TriggerAction[] TriggerActions;
    public Rigidbody RigidbodyHandler;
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
        CollisionCount = 0;
    }

    /// <summary>
    /// Every collision start adds one, whatever was hit.
    /// </summary>
    public void OnCollisionEnter(Collision collider) {
        CollisionCount++;
    }

    private void Update() {
        bool triggered = false;
        if (TriggerOnce && IsTriggered) {
            return;
        }
        if (UseMinTriggerCount && UseMaxTriggerCount) {
            if (CollisionCount >= MinTriggerCount && CollisionCount <= MaxTriggerCount) {
                triggered = true;
            } else {
                IsTriggered = false;
            }
        } else if (UseMinTriggerCount) {
            if (CollisionCount >= MinTriggerCount) {
                triggered = true;
            } else {
                IsTriggered = false;
            }
        } else if (UseMaxTriggerCount) {
            // Since nothing here lowers the count, a max-only check passes from a count of 0 until
            // the count exceeds the cap: with Max 3 it passes for counts 0 to 3.
            if (CollisionCount <= MaxTriggerCount) {
                triggered = true;
            } else {
                IsTriggered = false;
            }
        }
        if (triggered) {
            // IsTriggered, set by ExecuteTriggers, blocks repeat firings until the count leaves
            // the range.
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
