using UnityEngine;

/// <summary>
/// Moves the object from valueIn to valueOut over duration seconds, starting at Start.
/// </summary>
public class translateMe : MonoBehaviour {

	public Vector3 valueIn;	
	public Vector3 valueOut;	
	public float startTime;
	public float duration;

	void Start () {
		// Set timer for Lerp function.
		startTime = Time.time;
	}

	void FixedUpdate () {		
		// Lerp clamps the factor to 0..1, so the object stays at valueOut once duration has passed.
		transform.position = Vector3.Lerp(valueIn, valueOut, (Time.time - startTime) / duration);
	}
}
