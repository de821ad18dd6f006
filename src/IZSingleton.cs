using UnityEngine;

/// <summary>
/// Base of components meant to exist once in a scene.
/// </summary>
public class IZSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
}
