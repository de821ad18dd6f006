/*
 * Switches the scene between three views: plates, tsunami and hurricanes. Each handler sets
 * _RevealSize on the shared material and the FlowController's reveal flag, moves the two hazard
 * object trees to layer 13 or 14, and turns on box colliders only in the group just chosen. Awake
 * finds the DustStorm particle system and Start stops it.
 */
using UnityEngine;

public class restlessController : MonoBehaviour {
	public string sceneToLoad;
	public GameObject plates;
	public GameObject hurricanes;
	public GameObject tsunami;
	public Material mainFlow;
	public ParticleSystem dustOnCam;

	void Awake() {
		Time.timeScale = 1.0f;

		// An active object named DustStorm with a ParticleSystem must exist, or Awake throws a
		// NullReferenceException.
		dustOnCam = GameObject.Find("DustStorm").GetComponent<ParticleSystem>();
	}

	void Start() {
		Prime31.EtceteraAndroid.hideProgressDialog();

		if(dustOnCam.isPlaying)
		{
			// Passing true also stops the particle systems on child objects.
			dustOnCam.Stop(true);
		}
	}

	public void OnPlates()
	{
		// OnPlates sets _RevealSize to 1.0 and turns the flow animation on. The other two handlers
		// set it to -1.0 and turn the animation off.
		mainFlow.SetFloat("_RevealSize",1.0f);
		plates.GetComponent<FlowController>().bAnimateFlowRevealing = true;
		
		// In plates mode both hazard trees go to layer 13. In each hazard mode the chosen tree
		// goes to layer 14 and the other stays on 13.
		SetLayerRecursively(tsunami,13);
		SetLayerRecursively(hurricanes,13);		
		
		BoxCollider[] _colliders1;
		
		_colliders1 = hurricanes.GetComponentsInChildren<BoxCollider>();			
		// Plates mode disables every box collider under both trees; each hazard mode enables only
		// its own tree's colliders.
		foreach(BoxCollider col in _colliders1)
		{
			col.enabled = false;	
		}
		BoxCollider[] _colliders2;
		
		_colliders2 = tsunami.GetComponentsInChildren<BoxCollider>();			
		foreach(BoxCollider col in _colliders2)
		{
			col.enabled = false;	
		}
	}

	public void OnTsunami()
	{

		mainFlow.SetFloat("_RevealSize",-1.0f);
		plates.GetComponent<FlowController>().bAnimateFlowRevealing = false;
		
		SetLayerRecursively(tsunami,14);
		SetLayerRecursively(hurricanes,13);		
		
		BoxCollider[] _colliders1;
		
		_colliders1 = hurricanes.GetComponentsInChildren<BoxCollider>();			
		foreach(BoxCollider col in _colliders1)
		{
			col.enabled = false;	
		}
		BoxCollider[] _colliders2;
		
		_colliders2 = tsunami.GetComponentsInChildren<BoxCollider>();			
		foreach(BoxCollider col in _colliders2)
		{
			col.enabled = true;	
		}
	}

	public void OnHurricanes()
	{
		mainFlow.SetFloat("_RevealSize",-1.0f);
		plates.GetComponent<FlowController>().bAnimateFlowRevealing = false;
		
		SetLayerRecursively(tsunami,13);
		SetLayerRecursively(hurricanes,14);		
		
		BoxCollider[] _colliders1;
		
		_colliders1 = hurricanes.GetComponentsInChildren<BoxCollider>();			
		foreach(BoxCollider col in _colliders1)
		{
			col.enabled = true;	
		}
		BoxCollider[] _colliders2;
		
		_colliders2 = tsunami.GetComponentsInChildren<BoxCollider>();			
		foreach(BoxCollider col in _colliders2)
		{
			col.enabled = false;	
		}
	}

	/// <summary>
	/// Walks the hierarchy depth first, giving the object and all its descendants the same layer. A
	/// null object ends that branch. Unity layers run from 0 to 31.
	/// </summary>
	void SetLayerRecursively (GameObject obj, int newLayer)
	{
		if (null == obj) {
			return;
		}
		
		obj.layer = newLayer;
		
		foreach (Transform child in obj.transform) {
			if (null == child) {
				continue;
			}
			SetLayerRecursively (child.gameObject, newLayer);
		}
	}	
}
