/*
 * Trigger for a twister phase: a MovableObject gets InsideTwister on entry and, on exit,
 * NextTwisterPhase with this trigger's name parsed as a number.
 */
using UnityEngine;

public class EnterTwisterPhase : MonoBehaviour {

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "MovableObject")
		{
			collider.SendMessage("InsideTwister");
		}
	}
	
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
