/*
 * Deactivates MovableObject-layer rigidbodies that hit this object, after removing them from the
 * ForceManager and making them kinematic.
 */
using UnityEngine;

public class DestroyObjectOnCollision : MonoBehaviour {

	public ForceManager forceManager;

	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.layer == LayerMask.NameToLayer("MovableObject") && collision.rigidbody) {
			forceManager.RemoveRigidBody(collision.rigidbody);
			collision.rigidbody.isKinematic = true;
			collision.gameObject.SetActive(false);
		}
	}
}
