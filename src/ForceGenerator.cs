using UnityEngine;

/// <summary>
/// Base of the force sources a ForceManager applies to its bodies. The base itself pushes nothing.
/// </summary>
public class ForceGenerator : MonoBehaviour {

    /// <summary>
    /// The force this source puts on a body at the given world position.
    /// </summary>
    public virtual Vector3 GetForce(Vector3 position) {
        return Vector3.zero;
    }
}
