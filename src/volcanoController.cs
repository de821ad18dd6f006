using UnityEngine;
using System.Collections;
using Prime31;

public class volcanoController : MonoBehaviour {

	// full volcano object
	public GameObject volcanoFull;

	// half volcano object
	public GameObject volcanoHalf;

	// Ar evoke volcano button
	public UIToggle volcanoToggleButton;
	
	// assets
	public ParticleSystem startExplosion;
	public ParticleSystem startExplosionExtra;
	public ParticleEmitter mainFire;
	public GameObject explodingRocks;
	public GameObject lava;
	public AudioClip explosionSound;
	public Light volcanoLight;
	public string sceneToLoad;
	
	//animation:flow objects
	public GameObject volcanoFullObject;
	public Material mainFlow;
	public Material mainFlow2;
	public GameObject volcanoHalfObject;	
	public GameObject volcanoHalfObjectInside;
	

	//UV movement for lava
	public Vector2 Scroll = new Vector2(0.05f,0);
	public Vector2 ScrollHalf = new Vector2(0.05f, 0f);
	private Vector2 Offset = new Vector2(0,0);
	private Vector2 OffsetHalf = new Vector2(0,0);
	
	//smoke effects
	public ParticleSystem dustOnCam;
	
	/// <summary>
	/// Time scale persists across scene loads. At zero, the WaitForSeconds calls in BlastRocks
	/// would never finish.
	/// </summary>
	void Awake(){
		// time scale normal
		Time.timeScale = 1f;
		// Find only returns an active object named DustStorm, and that object must have a
		// ParticleSystem.
		dustOnCam = GameObject.Find ("DustStorm").GetComponent<ParticleSystem>();
	}
	void Start () {
		// hide android progress bar
		EtceteraAndroid.hideProgressDialog();
		// setting the flow controllers booleans to false when the scene begins.
		volcanoFullObject.GetComponent<FlowController>().bAnimateFlowRevealing = false;
		// These are the starting reveal values. BlastRocks sets the same values again before every
		// eruption.
		mainFlow.SetFloat("_RevealSize", -1f);
		volcanoHalfObject.GetComponent<FlowController>().bAnimateFlowRevealing = false;
		mainFlow2.SetFloat("_RevealSize", 0.1f);
		volcanoHalfObjectInside.GetComponent<FlowController>().bAnimateFlowRevealing = false;
		// stop the dust on cam child when scene starts
		if (dustOnCam.isPlaying){dustOnCam.Stop();}
	}
	
	void Update () {
		// lava scroll
		Offset += Scroll*Time.deltaTime;
		OffsetHalf -= ScrollHalf*Time.deltaTime;
		// Reading material gives this renderer its own material instance, so other users of the
		// lava material are not offset.
		lava.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", Offset);
	}
	
	// exlosion for volcanoes
	public void StartVolcano(){
		StartCoroutine (BlastRocks());
	}
	
	// show 3D volcano when AR button pressed
	public void ShowVolcano(){
		// The two models swap layers 14 and 13, so exactly one of them is on layer 14 at any time.
		if (!volcanoToggleButton.value) {
			SetLayerRecursively (volcanoFull,14);
			SetLayerRecursively (volcanoHalf,13);
			Debug.Log ("ON");
		} else {
			SetLayerRecursively (volcanoFull,13);
			SetLayerRecursively (volcanoHalf,14);
			Debug.Log ("OFF");
		}
	}
	
	// sets layers recursively
	private void SetLayerRecursively( GameObject obj, int newLayer )
	{
		// A null object is ignored. Otherwise the whole hierarchy below it gets the layer.
		if( null == obj )
		{
			return;
		}
				
		obj.layer = newLayer;
		
		foreach( Transform child in obj.transform )
		{
			if( null == child ) {
				continue;
			}
			SetLayerRecursively( child.gameObject, newLayer );
		}
	}	
	
	// playing explosion, lava, flow and particle effects
	IEnumerator BlastRocks(){
		// setting the material back to start
		mainFlow.SetFloat("_RevealSize", -1f);
		mainFlow2.SetFloat("_RevealSize", 0.1f);
		// The reveal values are reset before the flow flags are raised, so a repeated eruption
		// starts again from the same values.
		yield return new WaitForSeconds (0.5f);
		volcanoFullObject.GetComponent<FlowController>().bAnimateFlowRevealing = true;
		volcanoHalfObject.GetComponent<FlowController>().bAnimateFlowRevealing = true;
		volcanoHalfObjectInside.GetComponent<FlowController>().bAnimateFlowRevealing = true;
		// audio clip and vibrate
		GetComponent<AudioSource>().PlayOneShot(explosionSound);
		Handheld.Vibrate();
		// setting the exploding rocks layer
		SetLayerRecursively (explodingRocks,14);
		
		// exploding rocks and fire effects
		startExplosion.Play ();
		mainFire.emit = true;
		// invoke the two particle effect for the eruption explosion.
		startExplosionExtra.Play ();
		// rocks blow up slowly
		explodingRocks.GetComponent<Animation>().Play();
		
		// Rocks stay on layer 14 for one clip length and then return to 13. This needs a default
		// clip on the Animation.
		yield return new WaitForSeconds(explodingRocks.GetComponent<Animation>().clip.length);
		
		// setting the exploding rocks layer
		SetLayerRecursively (explodingRocks,13);
	}
}
