using UnityEngine;

/// <summary>
/// A mask listed by a ForceManager.
/// </summary>
public class ForceMask : MonoBehaviour {
}
