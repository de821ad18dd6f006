/*
 * Turns the object to face the main camera every frame, in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TreeLookAt : MonoBehaviour {
	void Update()
	{
		transform.LookAt(Camera.main.transform, Vector3.up);
	}
}
