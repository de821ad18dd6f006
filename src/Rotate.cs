/*
 * Spins the object about its own up axis, easing the actual spin rate toward the target speed
 * instead of jumping to it.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    // Handling spin speed
    private float startSpeed = 1.0f;
    private float currentSpeed;
	public float speed = 1.0f;        

    void Awake()
    {
        startSpeed = speed;
        currentSpeed = 0.0f;
    }

    public void Reset()
    {
        currentSpeed = 0.0f;
        speed = startSpeed;
    }

    void Update()
    {
        //smooth acceleration/deceleration of spinning model
        currentSpeed = Mathf.Lerp(currentSpeed, speed, Time.deltaTime / 2.0f);
        transform.RotateAround(transform.position, transform.up, Time.deltaTime * currentSpeed);
    }
}
