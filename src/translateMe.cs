using UnityEngine;

/// <summary>
/// Moves the object between two points by a Lerp factor of startTime times duration.
/// </summary>
public class translateMe : MonoBehaviour {

	public Vector3 valueIn;	
	public Vector3 valueOut;	
	public float startTime;
	public float duration;

	void Start () {
		// Set timer for Lerp function.
		startTime = Time.fixedDeltaTime;
	}

	void FixedUpdate () {		
		// Lerp clamps the factor to 0..1; startTime never changes, so the position is fixed after
		// the first step.
		transform.position = Vector3.Lerp(valueIn, valueOut, startTime * duration);
	}
}
