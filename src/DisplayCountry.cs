/*
 * Draws the detection result over a full-screen vignette: a spinner while CountryDetection works,
 * then the flag with country and continent, or the status message when no name was found. Tapping
 * the flag switches to code entry via touch keyboard or text field, and confirming reruns Locate
 * with that code. All positions go through ScreenCtrl's matrix and scale.
 */
using System;
using UnityEngine;

public class DisplayCountry : MonoBehaviour {

	public CountryDetection countryDetection;
	public SingleGUIStyle labelStyle;
	public SingleGUIStyle inputfieldStyle;
	public LoadingIndicator loadingIndicator;
	public Texture2D vignette;

	private bool inputManually = false;
	private string inputCC = string.Empty;
	public TouchScreenKeyboard keyboard;
	public Vector2 offset = new Vector2(10f, 10f);
	
	void Awake () {
		// Centres the spinner on the flag area: offset 10,10 with a 56 by 42 flag puts it at
		// 38,31.
		loadingIndicator.Show(new Vector2(offset.x + 0.5f * countryDetection.flagDimensions.x, offset.y + 0.5f * countryDetection.flagDimensions.y));
		StartCoroutine(countryDetection.Locate());
	}
	
	void Start ()
	{	
		
		// Swaps each style for the asset of the same name under the scale-dependent resource
		// folder, such as 200percent/ on high-dpi screens.
		labelStyle = Resources.Load(ScreenCtrl.instance.ResourcePath + labelStyle.name, typeof(SingleGUIStyle)) as SingleGUIStyle;
		inputfieldStyle = Resources.Load(ScreenCtrl.instance.ResourcePath + inputfieldStyle.name, typeof(SingleGUIStyle)) as SingleGUIStyle;

	}
	
	private void ProcessManualInput() {
		{
			Debug.Log("ProcessManualInput");
			loadingIndicator.Show(new Vector2(offset.x + 0.5f * countryDetection.flagDimensions.x, offset.y + 0.5f * countryDetection.flagDimensions.y));
			
			// Only the first two characters are used, upper-cased, so fr becomes FR; anything
			// shorter sends XX, which Locate treats like no code and answers with the IP lookup.
			if(inputCC.Length >= 2) {
				StartCoroutine(countryDetection.Locate(inputCC.Substring(0, 2).ToUpper()));
			}
			else{
				StartCoroutine(countryDetection.Locate("XX"));
			}
			inputManually = false;
		}		
	}
	
	void OnGUI() {
		GUI.matrix = ScreenCtrl.instance.matrix;
		GUI.DrawTexture(ScreenCtrl.instance.FullScreenRect(), vignette);

		if(countryDetection.done) {						
			if(loadingIndicator.on) {
				loadingIndicator.Hide();			
			}
			if(!inputManually)
			{
				if(countryDetection.flagTexture != null) {
					GUI.DrawTexture(ScreenCtrl.instance.ScaledRectTopLeft(offset.x, offset.y, countryDetection.flagDimensions.x, countryDetection.flagDimensions.y), countryDetection.flagTexture);
				}
				if(countryDetection.countryName != String.Empty) {
					GUI.Label(ScreenCtrl.instance.ScaledRectTopLeft(offset.x + countryDetection.flagDimensions.x + 5f, offset.y, 400f, countryDetection.flagDimensions.y), String.Concat(countryDetection.countryName, ", ", countryDetection.continentName), labelStyle.style);
				}
				else {
					GUI.Label(ScreenCtrl.instance.ScaledRectTopLeft(offset.x + countryDetection.flagDimensions.x + 5f, offset.y, 400f, countryDetection.flagDimensions.y), countryDetection.statusMessage, labelStyle.style);
				}
				// An invisible button over the flag opens code entry and clears any earlier input.
				if(GUI.Button(ScreenCtrl.instance.ScaledRectTopLeft(offset.x, offset.y, countryDetection.flagDimensions.x, countryDetection.flagDimensions.y), GUIContent.none, GUIStyle.none)) {
					inputManually = true;
					inputCC = string.Empty;
					keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, false, false);
					
				}					
			}
			else{
				if(keyboard != null) {
					inputCC = keyboard.text;
					// Keyboard text is mirrored each frame; once the keyboard reports done it is
					// dropped and the code submitted.
					if(keyboard.done) {
						inputCC = keyboard.text;
						keyboard = null;
						ProcessManualInput();
					}						
				}
				if(Event.current.keyCode == KeyCode.Return) {
					ProcessManualInput();
					return;							
				}
				GUI.SetNextControlName("CCField");
				inputCC = GUI.TextField(ScreenCtrl.instance.ScaledRectTopLeft(offset.x, offset.y, countryDetection.flagDimensions.x, countryDetection.flagDimensions.y), inputCC, inputfieldStyle.style);
				// Caps the field at two characters, the length of a code.
				if(inputCC.Length > 2) {
					inputCC = inputCC.Substring(0,2);
				}
				GUI.FocusControl("CCField");
				GUI.Label(ScreenCtrl.instance.ScaledRectTopLeft(offset.x + countryDetection.flagDimensions.x + 5f, offset.y, 400f, countryDetection.flagDimensions.y), "Enter Country Code", labelStyle.style);
				
			}			
		}
		else {
			if(!loadingIndicator.on) {
				loadingIndicator.Show(new Vector2(0f, -20f));				
			}
		}	
	}
}
