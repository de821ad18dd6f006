	/*
	 * Scrolls the renderer's main texture offset along direction at speed units per second each
	 * frame.
	 */
	using UnityEngine;

public class ScrollUV : MonoBehaviour {
	
	public Vector2 direction = new Vector2(0, 1);
	public float speed = 1.0f;
	void Update () 	{
		GetComponent<Renderer>().material.mainTextureOffset += direction * speed * Time.deltaTime;
	}
}
