using UnityEngine;
using System.Collections;
using Stopwatch = System.Diagnostics.Stopwatch;


/// <summary>
/// Called on individual objects to move them in twister 
/// </summary>
public class ObjectInsideTwister : MonoBehaviour {
	
	private Transform twister;
	
	private bool inTwister = false;
	private Vector3 forceDirection;
	private Stopwatch s;
	private float timeLimit;
	private float rotateSpeed = 10;
	private float addForceSpeed = 13;
	
	void FixedUpdate()
	{
		if(inTwister)
		{
			// timeLimit is in milliseconds. Leaving also resets the stopwatch, so a later entry
			// starts a new one.
			if(s.ElapsedMilliseconds > timeLimit)
			{
				OutsideTwister();
				Debug.Log("TimeLimit "+timeLimit/1000+" reached, go out from twister!");
				s.Reset();
			}else
			{
				GetComponent<Rigidbody>().AddForce(forceDirection*addForceSpeed); // apply a specified amount of force to move our character forward, using MovePosition() in the FixedUpdate will give smoother movement
				// RotateAround turns the transform directly by rotateSpeed degrees each physics
				// step, apart from the applied forces.
				transform.RotateAround(twister.position, Vector3.up, rotateSpeed);
				GetComponent<Rigidbody>().AddTorque(twister.position * rotateSpeed);

			}	
		}
	}
	
	/// <summary>
	/// Called on trigger-collision with twister-object.  Object assumes rolling velocity with a ramdom variance in direction
	/// </summary>
	/// <param name="twister">
	/// A <see cref="Transform"/>
	/// </param>
	void InsideTwister(Transform twister)
	{
		if (inTwister) // Prevent multiple calls
			return;
		
		// The Default layer keeps the object out of twister overlap checks that use the
		// MovableObject layer until it is restored.
		gameObject.layer = LayerMask.NameToLayer("Default");
		
		this.twister = twister;
		Vector3 perturbationAngle = new Vector3(Random.Range(-.2f, .2f),0, Random.Range(-.2f, .2f)); 
		// Mostly upward, tilted by up to 0.2 per horizontal axis. Heavier objects get a smaller
		// push.
		forceDirection = (Vector3.up + perturbationAngle) / GetComponent<Rigidbody>().mass; // calculate motion direction
		s = Stopwatch.StartNew(); // start timer
		
		// With the mass of 1 set by Item, the object stays between 0.5 and 4 seconds.
		timeLimit = Random.Range(500f,4000f) / GetComponent<Rigidbody>().mass;  // Weighted by mass
		addForceSpeed = Random.Range(9f,17f);
		rotateSpeed = (addForceSpeed*0.5f) / GetComponent<Rigidbody>().mass;  // set weighted by mass
		
		inTwister = true;  // keep track
	}
	
	/// <summary>
	/// Called on trigger-exit with twister-object. Object blows away from twister in random direction with angular velocity from twister
	/// </summary>
	void OutsideTwister()
	{
		if (!inTwister)  // Prevent multiple calls
			return;
		
		// Flings the object with a velocity change scaled by the twister's spin. The twister must
		// have a Rigidbody.
		GetComponent<Rigidbody>().AddRelativeForce(twister.GetComponent<Rigidbody>().angularVelocity * addForceSpeed * 0.5f * GetComponent<Rigidbody>().mass,  ForceMode.VelocityChange);
		StartCoroutine(WaitBeforeEnableTwisterCollision());
		inTwister = false;
		twister = null; // remove twister
	}
	
	IEnumerator WaitBeforeEnableTwisterCollision()
	{
		// For two seconds the object stays on Default, so it is not immediately pulled back in.
		yield return new WaitForSeconds(2);
		
		gameObject.layer = LayerMask.NameToLayer("MovableObject");
	}
	
	void OnParticleCollision(GameObject particleGO)
	{
		Debug.Log("OnParticleCollision! "+name);		
	}
}
