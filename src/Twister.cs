using UnityEngine;

/// <summary>
/// Call this on a gameobject to implement a non-animated twister
/// </summary>

public class Twister : MonoBehaviour {
	
	public int blastForce;
	public Vector3 eulerAngleVelocity = new Vector3(0, 100, 0); // Rotation velocity
	public int blastRadius = 10;
	public LayerMask reactiveLayer;
	public bool implode = true;
	
	
	/// <summary>
	/// Pull other objects towards twister
	/// </summary>
	void FixedUpdate () {
		// Loops through all colliders in the blast radius
		Collider[] animals = Physics.OverlapSphere(transform.position, blastRadius, reactiveLayer.value);
		for (int i = 0; i < animals.Length; i++)
		{
			// This skips colliders without a body and the twister's own body.
			if(animals[i].attachedRigidbody && animals[i].attachedRigidbody != GetComponent<Rigidbody>())
			{
				// Find direction of the force.
				Vector3 offset = transform.position - animals[i].transform.position;
				// Apply the force as an external (always in the center of mass)
				animals[i].attachedRigidbody.AddForce(Vector3.Cross( GetComponent<Rigidbody>().angularVelocity, offset / offset.magnitude * -blastForce * 0.5f), ForceMode.Force);
				// The direction points from the twister to the object because of the negative
				// sign. A positive blastForce pushes outward and a negative one pulls inward.
				animals[i].attachedRigidbody.AddForce( offset / offset.magnitude * -blastForce * 0.5f, ForceMode.Force);
			}
		}
		
		
		
		// The inner 65% radius gets a further force four times as strong as the outer one.
		animals = Physics.OverlapSphere(transform.position, blastRadius*0.65f, reactiveLayer.value);
		for (int i = 0; i < animals.Length; i++)
		{
			if(animals[i].attachedRigidbody && animals[i].attachedRigidbody != GetComponent<Rigidbody>())
			{
				Vector3 offset = transform.position - animals[i].transform.position;
				// Apply the force as an external (always in the center of mass)
				animals[i].attachedRigidbody.AddForce( offset / offset.magnitude * -blastForce*2 , ForceMode.Force);
			}
		}
		
		// The rotation is driven by MoveRotation, not torque, so the spin rate stays at
		// eulerAngleVelocity degrees per second.
		Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime);
		GetComponent<Rigidbody>().MoveRotation(GetComponent<Rigidbody>().rotation * deltaRotation);
	}
		
	
	/// <summary>
	/// A MovableObject leaving the trigger is thrown out through OutsideTwister, which ignores
	/// objects not inside.
	/// </summary>
	void OnTriggerExit(Collider collider)
	{
		if(collider.gameObject.tag == "MovableObject")
		{
			// Distrubte the object thrown away from twister.
			collider.gameObject.SendMessage("OutsideTwister");
			Debug.Log("TriggerExit");
		}
	}
	
	
	
	/// <summary>
	/// Alternative: If object is entering trigger bounds, call Object to initiate force in movement direction
	/// </summary>
	/// <param name="collision">
	/// A <see cref="Collision"/>
	/// </param>
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "MovableObject")
		{
			// SendMessage requires a receiver. If the object has no InsideTwister method, Unity
			// logs an error.
			collision.gameObject.SendMessage("InsideTwister", transform);
		}
	}
}
