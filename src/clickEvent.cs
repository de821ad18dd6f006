/*
 * Handles touches on 3D buttons over a planet. A tap on a visible 3dButton collider on layer 14
 * swaps its texture and records its name as the image name, plus a language-suffixed text name. On
 * release it runs hitAction, which shows that picture and text in a tweened window while dragging
 * of the planet is paused. imageName and textName are static, so every instance shares the last
 * values written.
 */
using UnityEngine;
using System.Collections;

public class clickEvent : MonoBehaviour
{
	
	public Texture2D buttonUp;
	public Texture2D buttonDown;
	public static string imageName;
	public static string textName;
	private Vector2 touchPos;
	private GameObject animatedEarth;
	private	GameObject pictureViewer;
	private	UISprite textContainer;
	public AudioClip click;
	private TweenPosition windowTween;
	private DraggableObjectSpinner dragger;
	private RaycastHit hit;
	private string country;


	void Awake ()
	{
		// This is read once; it only matters for choosing the Spain-specific Spanish text.
		country = PlayerPrefs.GetString("CountryCode");
	}
	// Use this for initialization
	void Start ()
	{
		animatedEarth = GameObject.FindWithTag ("planet");
		pictureViewer = GameObject.FindWithTag ("factpicture");
		windowTween = GameObject.FindWithTag ("imageContainer").GetComponent<TweenPosition> ();
		textContainer = GameObject.FindWithTag ("textContainer").GetComponent<UISprite> ();
		// The planet, viewer, window and text objects are located by tag, so the scene must carry
		// each of these tags.
		dragger = animatedEarth.GetComponent<DraggableObjectSpinner> ();
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (Input.touchCount > 0) {
						foreach (Touch Touch in Input.touches) {
								// Every iteration casts the ray from the first touch's position,
								// while the phase tested is the iterated touch's own.
								touchPos = Input.GetTouch (0).position;
				
								Ray ray = Camera.main.ScreenPointToRay (touchPos);
				
								hit = new RaycastHit ();


				
								if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
										// The hit object must be tagged 3dButton, render visibly
										// this frame and sit on layer 14.
										if (Touch.phase == TouchPhase.Began && hit.collider.tag == "3dButton" && hit.collider.tag != "planet" && hit.collider.gameObject.GetComponent<Renderer> ().isVisible && hit.collider.gameObject.layer == 14) {
						GetComponent<AudioSource> ().PlayOneShot (click);
						imageName = hit.collider.gameObject.name;

												
							// The suffix follows the system language: a button named Moon under
							// German gives Moon_ger. Spanish gets _ES only with country code ES;
							// otherwise it falls through to _eng.
							if (Application.systemLanguage == SystemLanguage.Korean) {
												
							textName = hit.collider.gameObject.name + "_kor";
												
							}else if (Application.systemLanguage == SystemLanguage.Danish) {
												
							textName = hit.collider.gameObject.name + "_dan";
												
							}else if (Application.systemLanguage == SystemLanguage.German) {
												
							textName = hit.collider.gameObject.name + "_ger";
												
							}else if (Application.systemLanguage == SystemLanguage.Thai) {
												
							textName = hit.collider.gameObject.name + "_tha";
												
							}else if (Application.systemLanguage == SystemLanguage.Spanish && country == "ES") {
												
							textName = hit.collider.gameObject.name + "_ES";
												
							}else if (Application.systemLanguage == SystemLanguage.Chinese) {
												
							textName = hit.collider.gameObject.name + "_chi";

							}else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
												
							textName = hit.collider.gameObject.name + "_CN";

							}else if (Application.systemLanguage == SystemLanguage.Italian) {
							
						textName = hit.collider.gameObject.name + "_ITA";

							}	else {
							textName = hit.collider.gameObject.name + "_eng";
							}
							
						// Textures change only when this component's own object is also on layer
						// 14.
						if (this.gameObject.layer == 14) {
										hit.collider.gameObject.GetComponent<Renderer> ().material.mainTexture = buttonUp;
										Debug.Log (hit.collider.name);
										
						}
										}
				
										if (Touch.phase == TouchPhase.Ended && hit.collider.tag == "3dButton" && hit.collider.tag != "planet" && hit.collider.gameObject.GetComponent<Renderer> ().isVisible && hit.collider.gameObject.layer == 14) {
												if (this.gameObject.layer == 14) {
														hit.collider.gameObject.GetComponent<Renderer> ().material.mainTexture = buttonDown;

														// Planet dragging stays off until hitAction
														// re-enables it 1.3 seconds later.
														dragger.enabled = false;
														StartCoroutine (hitAction ());
										
												}
										}
								}
						}
				}
		}

	/// <summary>
	/// Keeps the button released, since Update overwrites the field hit on every touched frame
	/// (with an empty hit on empty space) during the waits.
	/// </summary>
	IEnumerator hitAction ()
	{
		Collider button = hit.collider;
		if (hit.collider.tag == "3dButton" && hit.collider.tag != "planet") {
			yield return new WaitForSeconds (0.3f);
			button.gameObject.GetComponent<Renderer> ().material.mainTexture = buttonUp;
			// The viewer receives imageName through SendMessage as a changeMaterial call, and the
			// text sprite is chosen by textName.
			pictureViewer.SendMessage ("changeMaterial", imageName);
			textContainer.spriteName = textName;
			windowTween.Play (true);
			yield return new WaitForSeconds (1f);
			dragger.enabled = true;
            
		}
	}
}
