using UnityEngine;

/// <summary>
/// Called on objects in twisterphase one to send relevant collider-objects into the twister-motion sequence
/// </summary>
public class TwisterPhase : MonoBehaviour {
	
	public int blastForce; // how strong the force of the twister is
	public LayerMask reactiveLayer; // Layer to affect
	
	void OnEnable()
	{
	}
	
	/// <summary>
	/// When a object stays inside current bounds (insides bounds of Twisterobject)
	/// Apply a twisters inside its rotation
	/// </summary>
	/// <param name="collider">
	/// A <see cref="Collider"/>
	/// </param>
	void OnTriggerStay(Collider collider)
	{
		// OnTriggerStay fires every physics step, so the receiver's inTwister check keeps the
		// entry from restarting.
		if(collider.gameObject.tag == "MovableObject" && collider.GetComponent<Rigidbody>() && collider.GetComponent<Rigidbody>() != GetComponent<Rigidbody>())
		{
			collider.gameObject.SendMessage("InsideTwister",transform);
		}
	}
	
}
