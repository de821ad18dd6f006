using UnityEngine;

/// <summary>
/// Temporary script that lets you modify the render queue of the target renderer.
/// </summary>

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField] protected int[] m_queues = new int[] { 3000 };

	// Use this for initialization
	protected void Awake ()
	{
		Material[] mats = GetComponent<Renderer>().materials;
		// Pairs by index; materials beyond the queue list keep their own queue.
		for (int i = 0; i < mats.Length && i < m_queues.Length; ++i) 
		{
			mats [i].renderQueue = m_queues [i];
		}
	}	
}
