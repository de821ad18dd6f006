using UnityEngine;

public class TwisterCoriolis : MonoBehaviour {
	
	public LayerMask reactiveLayer;
	
	public bool isAttractionEnabled; // Enable object to attract to twisters position
	public int blastForce;
	public Vector3 eulerAngleVelocity = new Vector3(0, 100, 0); // Rotation speed
	public int blastRadius = 10;
	
	/// <summary>
	/// Apply an angular force in eulerAngleVelocity direction
	/// </summary>
	void FixedUpdate () {
		// deltaRotation is not used below; the spin here comes from AddTorque only.
		Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime);
		GetComponent<Rigidbody>().AddTorque(eulerAngleVelocity,ForceMode.Force);
		
		// Calculate Coriolis force / upthrust:
		if(isAttractionEnabled)
		{
		// Loops through all surronding colliders
		Collider[] animals = Physics.OverlapSphere(transform.position, blastRadius, reactiveLayer.value); // get all collider in radius
		for (int i = 0; i < animals.Length; i++)
		{
			if(animals[i].attachedRigidbody && animals[i].attachedRigidbody != GetComponent<Rigidbody>())
			{
				// Find direction of the force.
				Vector3 offset = transform.position - animals[i].transform.position;
				// Apply centripetalforce:
				animals[i].attachedRigidbody.AddForce( offset / offset.magnitude * (Time.deltaTime*1000) , ForceMode.Force);
				// This value is only logged, not applied.
				Vector3 coriolis = -2.0f * animals[i].attachedRigidbody.mass * GetComponent<Rigidbody>().angularVelocity;
				Debug.Log(coriolis + " coriolis.magnitude: "+coriolis.magnitude + " offset.magnitude: "+offset.magnitude);
			}
		}

		}
	}
}
