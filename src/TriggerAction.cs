using UnityEngine;

/// <summary>
/// Base of the actions a trigger runs: each trigger calls ExecuteAction on every action it lists.
/// </summary>
public abstract class TriggerAction : MonoBehaviour {

    public abstract void ExecuteAction(float amount);
}
