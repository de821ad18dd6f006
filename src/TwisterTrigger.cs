using UnityEngine;

/// <summary>
/// Duplicate version of Twister
/// </summary>
public class TwisterTrigger : MonoBehaviour {
	
	public int blastForce;
	public Vector3 eulerAngleVelocity = new Vector3(0, 100, 0);
	public int blastRadius = 10;
	public LayerMask reactiveLayer;
	public bool implode = true;
	
	void FixedUpdate () {
		// Loops through all colliders in the blast radius
		Collider[] animals = Physics.OverlapSphere(transform.position, blastRadius, reactiveLayer.value);
		for (int i = 0; i < animals.Length; i++)
		{
			if(animals[i].attachedRigidbody && animals[i].attachedRigidbody != GetComponent<Rigidbody>())
			{
				// Find direction of the force.
				Vector3 offset = transform.position - animals[i].transform.position;
				// Apply the force as an external (always in the center of mass)
				animals[i].attachedRigidbody.AddForce( offset / offset.magnitude * -blastForce * 0.5f);
			}
		}
		
		// Objects inside 65% of the radius get an extra force of twice blastForce.
		animals = Physics.OverlapSphere(transform.position, blastRadius*0.65f, reactiveLayer.value);
		for (int i = 0; i < animals.Length; i++)
		{
			if(animals[i].attachedRigidbody && animals[i].attachedRigidbody != GetComponent<Rigidbody>())
			{
				Vector3 offset = transform.position - animals[i].transform.position;
				// Apply the force as an external (always in the center of mass)
				animals[i].attachedRigidbody.AddForce( offset / offset.magnitude * -blastForce * 2);
			}
		}
		
		Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime);
		GetComponent<Rigidbody>().MoveRotation(GetComponent<Rigidbody>().rotation * deltaRotation);
	}
	

	
}
