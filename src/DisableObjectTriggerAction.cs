using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Trigger Actions/Disable Object Trigger Action")]
public class DisableObjectTriggerAction : TriggerAction{

    public Renderer TriggerRenderer;
    public bool DisableRenderer = true;
    public Rigidbody TriggerRigidBody;
    public bool DisableRigidBody = true;
    public Collider TriggerCollider;
    public bool DisableCollider = true;
    public GameObject DestroyGameObject;
    public bool WillDestroy = true;
    public float DestroyDelay = 2;

    private bool executed = false;
    private float destroyTime;

    /// <summary>
    /// DestroyDelay is counted in scaled game time from the last ExecuteAction call. When WillDestroy
    /// is set, Destroy is then called every frame after that.
    /// </summary>
    private void Update() {
        if (executed && WillDestroy && Time.time >= destroyTime) {
            Destroy(DestroyGameObject);
        }
    }

    /// <summary>
    /// Each enabled step uses its reference directly, so that reference has to be assigned.
    /// </summary>
    public override void ExecuteAction(float amount = 1.0f) {
        if (DisableRenderer) {
            TriggerRenderer.enabled = false;
        }
        if (DisableRigidBody) {
            TriggerRigidBody.isKinematic = true;
        }

        if (DisableCollider) {
            TriggerCollider.enabled = false;
        }
        executed = true;
        // Calling the action again restarts the countdown.
        destroyTime = Time.time + DestroyDelay;
    }
}
