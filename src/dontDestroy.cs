using UnityEngine;

public class dontDestroy : MonoBehaviour
{

// Use this for initialization
void Start ()
{
// Keeps this object across scene loads. Reloading a scene that contains it adds another copy.
DontDestroyOnLoad (this.gameObject);
}

// Update is called once per frame
void Update ()
{

}
}
