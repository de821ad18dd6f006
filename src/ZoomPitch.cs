/*
 * Scales the object uniformly with a two-finger pinch, growing as the fingers spread and shrinking
 * as they close.
 */
using UnityEngine;

public class ZoomPitch : MonoBehaviour
{
    public float minScale;
    public float maxScale;
    public float factor;
    public float magnitude;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        magnitude = this.transform.localScale.magnitude;
        if (Input.touchCount == 2)
        {
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);
            Vector2 newPos1 = newTouch1.position - newTouch2.position;
            // This is the finger separation one frame earlier, rebuilt by subtracting each touch's
            // deltaPosition from its current position.
            Vector2 oldPos1 = (newTouch1.position - newTouch1.deltaPosition)
            - (newTouch2.position - newTouch2.deltaPosition);
            float sc = newPos1.magnitude - oldPos1.magnitude;
            
            // The bounds test the length of the scale vector before the step, so one step may
            // cross them; a uniform scale of 1 has length about 1.73. Spreading the fingers 10
            // pixels with factor 0.01 adds 0.1 per axis.
            if (this.transform.localScale.magnitude >= minScale && sc <= 0f)
            {
                this.transform.localScale += new Vector3(sc * factor, sc * factor,
                                                          sc * factor);
            }
            if (this.transform.localScale.magnitude <= maxScale && sc > 0f)
            {
                this.transform.localScale += new Vector3(sc * factor, sc * factor,
                                                          sc * factor);
            }
        }
    }
}
