/*
 * When a MovableObject leaves, sends NextTwisterPhase with this trigger's name parsed as the phase
 * index.
 */
using UnityEngine;

public class ExitTwisterPhase : MonoBehaviour {
	// Object exits this phase
	void OnTriggerExit(Collider collider)
	{
		if(collider.gameObject.tag == "MovableObject")
		{
			int iPhase;
			int.TryParse(this.name, out iPhase);
			collider.SendMessage("NextTwisterPhase", iPhase);
		}
	}	
}
