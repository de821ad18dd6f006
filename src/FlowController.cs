using UnityEngine;

/// <summary>
/// While bAnimateFlowRevealing is set, raises the _RevealSize of its renderer's material by
/// revealSpeed per second. The shared material is used, as the controllers reset the same material
/// asset before each reveal.
/// </summary>
public class FlowController : MonoBehaviour {

	public bool bAnimateFlowRevealing = false;
	public float revealSpeed = 0.5f;

	void Update () {
		if (bAnimateFlowRevealing) {
			Material flow = GetComponent<Renderer>().sharedMaterial;
			flow.SetFloat("_RevealSize", flow.GetFloat("_RevealSize") + revealSpeed * Time.deltaTime);
		}
	}
}
