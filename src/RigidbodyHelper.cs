/*
 * Lets a rigidbody's velocity, angular velocity, centre of mass and angular speed cap be set from
 * inspector fields, with angles in degrees, and mirrors the live values back into those fields.
 * Awake applies the fields once, converting degrees to radians. FixedUpdate then copies the
 * rigidbody's state into the fields on each physics step. While the body is kinematic the copying
 * stops, and on the first step after it becomes non-kinematic the stored values are written back,
 * so motion resumes where it paused.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Physics Tool Bag/Force Utilities/Rigidbody Helper")]
[ExecuteInEditMode]
[RequireComponent(typeof(Rigidbody))]
public class RigidbodyHelper : MonoBehaviour {

    public Vector3 Velocity;
    public Vector3 AngularVelocity;
    public Vector3 CenterOfMass;
    public Vector3 AngularVelocityRadian;
    public bool SleepOnAwake;
    public bool SetMaxAV;
    public float MaxAngularVelocity;
    public Rigidbody RigidbodyHandler;

    private bool isPaused;

    private void Awake() {
        if (RigidbodyHandler == null) {
            RigidbodyHandler = GetComponent<Rigidbody>();
        }
        // The inspector takes degrees per second and the rigidbody works in radians: 90 becomes
        // about 1.571.
        AngularVelocityRadian = (AngularVelocity * Mathf.Deg2Rad);
        if (RigidbodyHandler) {
            if (!RigidbodyHandler.isKinematic) {
                RigidbodyHandler.velocity = Velocity;
                RigidbodyHandler.angularVelocity = AngularVelocityRadian;
                RigidbodyHandler.centerOfMass = CenterOfMass;
            }
            if (SleepOnAwake) {
                RigidbodyHandler.Sleep();
            }
            if (SetMaxAV) {
                RigidbodyHandler.maxAngularVelocity = MaxAngularVelocity * Mathf.Deg2Rad;
            }
        }
    }

    private void FixedUpdate() {
        if (RigidbodyHandler.isKinematic == false) {
            // isPaused is set only while the body is kinematic, so this restore runs once per
            // kinematic spell.
            if (isPaused) {
                RigidbodyHandler.velocity = Velocity;
                RigidbodyHandler.angularVelocity = AngularVelocityRadian;
                RigidbodyHandler.centerOfMass = CenterOfMass;
                if (SetMaxAV) {
                    RigidbodyHandler.maxAngularVelocity = MaxAngularVelocity * Mathf.Deg2Rad;
                }
                isPaused = false;
            }
            Velocity = RigidbodyHandler.velocity;
            AngularVelocityRadian = RigidbodyHandler.angularVelocity;
            AngularVelocity = AngularVelocityRadian * Mathf.Rad2Deg;
            CenterOfMass = RigidbodyHandler.centerOfMass;
            if (SetMaxAV) {
                MaxAngularVelocity = RigidbodyHandler.maxAngularVelocity * Mathf.Rad2Deg;
            }
        } else if (!isPaused) {
            isPaused = true;
        }
    }
}
