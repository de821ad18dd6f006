/*
 * Limits a rigidbody's linear speed after each frame without changing its direction. It either
 * clamps straight to MaxVelocity or, in Ease mode, uses a magnitude that FixedUpdate recomputes on
 * every physics step.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Utilities/Limit Velocity")]
public class LimitVelocity : MonoBehaviour {

    public float MaxVelocity = 1.0f;
    public float EaseAmount = 1.0f;
    public LimitVelocityModes LimitMode;
    public Rigidbody RigidbodyHandler;

    private float velocityMagnitude;

    private void Start() {
        if (RigidbodyHandler == null) {
            RigidbodyHandler = GetComponent<Rigidbody>();
        }
    }

    public void LateUpdate() {
        if (RigidbodyHandler.velocity.magnitude > MaxVelocity) {
            if (LimitMode == LimitVelocityModes.Clamp) {
                RigidbodyHandler.velocity = RigidbodyHandler.velocity.normalized * MaxVelocity;
            } else if (LimitMode == LimitVelocityModes.Ease) {
                RigidbodyHandler.velocity = RigidbodyHandler.velocity.normalized * velocityMagnitude;
            }
        }
    }

    public void FixedUpdate() {
        if (LimitMode == LimitVelocityModes.Ease) {
            // Current speed minus EaseAmount times the excess: speed 3, MaxVelocity 1 and
            // EaseAmount 0.25 give 3 - 2 * 0.25 = 2.5.
            velocityMagnitude = RigidbodyHandler.velocity.magnitude - (RigidbodyHandler.velocity.magnitude - (MaxVelocity)) * EaseAmount;
        }
    }
}
