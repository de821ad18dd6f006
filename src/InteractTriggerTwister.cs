using UnityEngine;
using System.Collections;
using Stopwatch = System.Diagnostics.Stopwatch;

/// <summary>
/// Object must subscribe to this twister class.  When entering twister object rotates and exists from last twister Phase if time/velocity is high enough
/// </summary>
public class InteractTriggerTwister : MonoBehaviour {
	
	public Transform[] twister; // Input: sequence of twisters
	private float rotateSpeed = 10;
	private float addForceSpeed = 13;
	
	private bool inTwister = false;  
	private Vector3 forceDirection;
	private Vector3 forceRotationPos;
	private Stopwatch s;
	private float timeLimit;
	private int phase; // the twister the object is in, whose direction it follows
	
	/// <summary>
	/// Apply a force in that object when inside a twister
	/// </summary>
	void FixedUpdate()
	{
		if(inTwister)
		{
			if(s.ElapsedMilliseconds > timeLimit)  // if objects has been inside this twister for too long, move it to the next twister
			{
				// Moves on from the twister it is in; after the last one the object leaves the
				// sequence. The time limit then counts again for the next twister.
				NextTwisterPhase(phase);
				Debug.Log("TimeLimit "+timeLimit/1000f+" reached, go out from twister!");
				s = Stopwatch.StartNew();
			}else
			{
				GetComponent<Rigidbody>().AddForce(forceDirection*addForceSpeed); // apply a specified amount of force to move our character forward, using MovePosition() in the FixedUpdate will give smoother movement
			}	
		}
	}
	
	/// <summary>
	/// Called on trigger-collision with twister-object.  Object assumes rolling velocity with a ramdom variance in direction
	/// </summary>
	void InsideTwister()
	{
		if (inTwister) // Prevent multiple calls
			return;
		
		// Index -1 makes the first target twister[0]. If the array is empty, the object exits
		// immediately.
		NextTwisterPhase(-1);  // index of initial value
		// The layer is changed after the phase is set, so an exit that happens at once still
		// schedules the restore.
		gameObject.layer = LayerMask.NameToLayer("Default"); // change layer to prevent interactions with other twister-objects
		
		s = Stopwatch.StartNew(); // Start a timer
		
		timeLimit = Random.Range(500f,5000f); //set a time limit for the object in twister
		addForceSpeed = Random.Range(8f,15f);  // set acceleration speed
		rotateSpeed = (addForceSpeed*0.5f) / GetComponent<Rigidbody>().mass;  // determine rotation
		
		inTwister = true;
	}	
	
	/// <summary>
	/// When leaving a twisterphase, set motion direction towards next twister and handle relenvant variables
	/// </summary>
	/// <param name="currentPhase">
	/// A <see cref="System.Int32"/>
	/// </param>
	void NextTwisterPhase(int currentPhase)
	{
		// If a next phase exists, the object aims toward it; otherwise it leaves the sequence.
		if(currentPhase < twister.Length - 1)
		{
			phase = currentPhase + 1;
			// This value is stored but not read in the shown code.
			forceRotationPos = new Vector3(twister[currentPhase+1].position.x,twister[currentPhase+1].position.y * 0.5f,twister[currentPhase+1].position.z);
			Vector3 perturbationAngle = new Vector3(Random.Range(-1f,1f),0,Random.Range(-1f,1f));
			// The push follows the next twister's forward direction, with up to one unit of random
			// sideways offset.
			forceDirection = twister[currentPhase+1].forward + perturbationAngle;	
		}else
		{
			StartCoroutine(WaitBeforeEnableTwisterCollision());
			inTwister = false;
			Debug.Log("ExitLastPhase!!!");
		}
	}
	
	/// <summary>
	/// Utility to return to original object layer
	/// </summary>
	/// <returns>
	/// A <see cref="IEnumerator"/>
	/// </returns>
	IEnumerator WaitBeforeEnableTwisterCollision()
	{
		// One second on Default before the object can be caught again.
		yield return new WaitForSeconds(1);
		
		gameObject.layer = LayerMask.NameToLayer("MovableObject");
	}
	
}
