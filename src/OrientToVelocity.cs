/*
 * Turns a transform each frame to face the direction its rigidbody is moving. It stops turning on
 * any collision start and resumes on any collision end.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Utilities/Orient To Velocity")]
public class OrientToVelocity : MonoBehaviour {

    public float easeAmount = 1;
    public Rigidbody RigidbodyHandler;
    public Transform TransformHandler;
    public Vector3 offset;

    private bool isOrienting = true;

    private void Start() {
        if (RigidbodyHandler == null) {
            RigidbodyHandler = GetComponent<Rigidbody>();
        }

        if (TransformHandler == null) {
            TransformHandler = transform;
        }
    }

    private void Update() {
        // The zero check keeps LookRotation from receiving a zero vector.
        if ((RigidbodyHandler.velocity.magnitude > 0) && (isOrienting)) {
            // offset is applied after facing the velocity. easeAmount 1 snaps to the target;
            // smaller values cover that fraction of the remaining turn each frame.
            Quaternion look = Quaternion.LookRotation(RigidbodyHandler.velocity) * Quaternion.Euler(offset);
            TransformHandler.rotation = Quaternion.Lerp(TransformHandler.rotation, look, easeAmount);
        }
    }

    void OnCollisionEnter(Collision collision) {
        isOrienting = false;
    }

    void OnCollisionExit(Collision collision) {
        isOrienting = true;
    }
}
