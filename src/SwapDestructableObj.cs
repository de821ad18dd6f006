/*
 * Replaces an intact object with its destroyed version once. The swap happens when a
 * Tornado-tagged trigger enters it or when accumulated impact from MovableObject collisions passes
 * resistanceLimit. The isSwapped flag blocks every later swap.
 */
using UnityEngine;

public class SwapDestructableObj: MonoBehaviour {
    public GameObject destroyed;
    private bool isSwapped;

    private float impact;
    public float resistanceLimit = 10.0f;


    // Use this for initialization
    void Start () {
        if(destroyed==null)
        {
            Debug.LogWarning("Missing destroyed gameObject on " + this.name);
        }

        isSwapped = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if(collider.tag=="Tornado" && !isSwapped)
        {
            Swap();
        }
    }

    void Swap() {
        isSwapped = true;
        destroyed.SetActive(true);
        GetComponent<Renderer>().enabled=false;
        AudioLogic.Play("Crashes", transform.position);
    }
    void OnCollisionEnter(Collision collision) {
        if(collision.gameObject.tag=="MovableObject" && !isSwapped) {
            if(collision.rigidbody != null) {
                // Impact adds up over hits and is never reset: two hits of mass 2 at speed 3 give
                // 6 and then 12, and 12 exceeds the default limit of 10.
                impact+=(collision.rigidbody.mass*collision.rigidbody.velocity.magnitude);
            }
            else {
                impact+=(GetComponent<Rigidbody>().mass*GetComponent<Rigidbody>().velocity.magnitude);
            }
            if(impact>resistanceLimit) {
                Swap();
            }
        }
    }
}
