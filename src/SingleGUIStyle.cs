/*
 * Holds one GUIStyle so it can be stored and loaded as a named resource.
 */
using UnityEngine;


public class SingleGUIStyle : MonoBehaviour {
	public GUIStyle style;
}
