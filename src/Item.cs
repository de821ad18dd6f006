/*
 * Sets this object's rigidbody mass to 1 on wake.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	void Awake()
	{
		GetComponent<Rigidbody>().mass = 1;
	}
}
