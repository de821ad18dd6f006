/*
 * Rocks the object each frame with a vertical bob and small x and z tilts, all driven by
 * Time.time.
 */
using UnityEngine;

public class BobbingBoat : MonoBehaviour {

	// Update is called once per frame
	void Update () 
	{
		Vector3 pos = this.transform.position;
		// Height swings between -0.21 and -0.09.
		pos.y = Mathf.Cos(Time.time) * 0.06f - 0.15f;
		this.transform.position = pos;

		Vector3 rot = this.transform.eulerAngles;
		rot.x = Mathf.Sin(Time.time) * 5f;
		rot.z = Mathf.Sin(Time.time * 0.8f) * 5f;
		this.transform.eulerAngles = rot;
	}
}
