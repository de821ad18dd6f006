/*
 * Caps a rigidbody's angular speed after each frame while keeping its rotation axis. Clamp mode
 * scales the spin straight down to the cap. Ease mode uses a magnitude that FixedUpdate recomputes
 * on every physics step.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Utilities/Limit Angular Velocity")]
public class LimitAngularVelocity : MonoBehaviour {

    public float MaxAngularVelocity;
    public float EaseAmount = 1.0f;
    public LimitVelocityModes LimitMode;
    public Rigidbody RigidbodyHandler;

    private float velocityMagnitude;

    private void Start() {
        if (RigidbodyHandler == null) {
            RigidbodyHandler = GetComponent<Rigidbody>();
        }
    }

    private void LateUpdate() {
        if (RigidbodyHandler.angularVelocity.magnitude > MaxAngularVelocity) {
            if (LimitMode == LimitVelocityModes.Clamp) {
                RigidbodyHandler.angularVelocity = RigidbodyHandler.angularVelocity.normalized * MaxAngularVelocity;
            } else if (LimitMode == LimitVelocityModes.Ease) {
                RigidbodyHandler.angularVelocity = RigidbodyHandler.angularVelocity.normalized * velocityMagnitude;
            }
        }
    }

    private void FixedUpdate() {
        if (LimitMode == LimitVelocityModes.Ease) {
            // Moves EaseAmount of the way from the current speed toward the cap: speed 10, cap 4
            // and EaseAmount 0.5 give 10 - 6 * 0.5 = 7, while EaseAmount 1 gives exactly the cap.
            velocityMagnitude = RigidbodyHandler.angularVelocity.magnitude - (RigidbodyHandler.angularVelocity.magnitude - (MaxAngularVelocity)) * EaseAmount;
        }
    }
}
