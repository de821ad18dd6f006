using UnityEngine;
using System.Collections;

/// <summary>
/// Waits for a new touch whose ray hits any collider within 500 units, rotates with the drag, then
/// keeps spinning after release.
/// </summary>
public class DraggableObjectSpinner : MonoBehaviour 
{
	public Camera renderingCamera;
	public float friction = 0.85f;
	
	public Vector2 dragMultiplier = new Vector2(0.45f, 0.45f); //The multiplier shifts the rotation strength from side to side
	
	private Vector2 previousTouchPosition;
	private Vector2 velocity;
	private float velocityMultiplier = 0.5f;
	
	private int fingerID;
	private Touch activeTouch;
	
	private bool touchFound;
	
	void Update ()
	{	
		// Refreshed only while exactly one finger is down; with two or more it keeps its last
		// value.
		if (Input.touchCount == 1) //check for a single touch
			activeTouch = Input.GetTouch(0);
	}
	
	void Awake ()
	{
		//Make sure collider is set, exit if false, otherwise continue with the script
		if (GetComponent<Collider>() == null) 
		{
			Debug.LogError("Touch Spinner ERROR: Touch Spinner requires a collider on the object!");
			return;
		}
		else
		{
			if (renderingCamera == null)
			{
				renderingCamera = Camera.main;
			}
			
			StartCoroutine("LookForTouch");
		}
	}
	
	IEnumerator LookForTouch () //Coroutine to look for a touch in the spinner
	{
		bool running = true;
		
		while (running)
		{
			foreach (Touch touch in Input.touches)
			{	
				if (touch.phase == TouchPhase.Began) //Only look for new touches
				{
					Ray ray = renderingCamera.ScreenPointToRay(touch.position); //Make a ray where the touch hit
					RaycastHit hit;
					
					if (Physics.Raycast(ray, out hit, 500))
					{
						fingerID = touch.fingerId;
						running = false;
						break;
					}
				}
			}
			
			yield return null;
		}
		
		StartCoroutine("DragRotation");
	}
	
	IEnumerator DragRotation () //Coroutine to drag the object around
	{
		// StopCoroutine by name only stops routines started by name, as FreeSpin is.
		StopCoroutine("FreeSpin"); //Stop any previous free spin
		
		bool running = true;
		
		while (running)
		{	
			if (activeTouch.phase == TouchPhase.Ended || activeTouch.phase == TouchPhase.Canceled) //Stop spinning
			{
				running = false;
			}
			else
			{
				// Vertical drag turns around world X, horizontal drag around world Y with the sign
				// flipped.
				transform.Rotate(new Vector3(activeTouch.deltaPosition.y * dragMultiplier.x, (activeTouch.deltaPosition.x) * (dragMultiplier.y * -1), 0f), Space.World);
				velocity.y = (previousTouchPosition.x - activeTouch.position.x) * velocityMultiplier;
				// Always zero, so the spin after release only turns around world Y.
				velocity.x = (0) * velocityMultiplier;
				
				previousTouchPosition = activeTouch.position;
				
				yield return null;
			}
		}
		
		// The spin starts before the next search, so a new touch stops it when DragRotation begins
		// again.
		StartCoroutine("FreeSpin");
		StartCoroutine("LookForTouch");
	}
	
	IEnumerator FreeSpin ()
	{
		bool running = true;
		
		while (running)
		{
			velocity *= friction;
			transform.Rotate(new Vector3(-velocity.x, velocity.y, 0f), Space.World);
			
			// This needs exact zero, reached only after repeated scaling underflows. With friction
			// 1 or more the loop never ends.
			if (velocity == Vector2.zero) {
				running = false;
			}
			
			yield return null;
		}
	}
}
