/*
 * In Awake, picks an NGUI atlas and font by screen width and sets them as replacements on the
 * reference atlas and font, optionally showing the screen size in two labels. When disableInEditor
 * is set it does nothing in the editor.
 */
using UnityEngine;

public class NewResolutionSwitchController : MonoBehaviour {
	public UIAtlas ReferenceAtlas;
	
	public string SDAtlasName;
	public string HDAtlasName;
	public string SHDAtlasName;
	
	/*Calc Resolution borders with: (standad resolution) / 5 * ratio*/
	public bool disableInEditor=true;
	/// <summary>
	/// Width thresholds in pixels; a width up to SDResolutionCutOff uses the SD assets.
	/// </summary>
	public int SDResolutionCutOff = 480;
	public int HDResolutionCutOff = 1136;
	public int SHDResolutionCutOff = 2048;
	
	private UIAtlas ReplacementAtlas;
	
	public UIFont ReferenceFont;
	
	public string SDFontName;
	public string HDFontName;
	public string SHDFontName;
	
	private UIFont ReplacementFont;
	public UILabel screenWidthLabel;
	public UILabel screenHeightLabel;
	// Use this for initialization
	void Awake () {
		int resHeight = Screen.height;
		int resWidth = Screen.width;
		
		if (Application.isEditor && disableInEditor)
			return;
		
		
		if (screenHeightLabel)
			screenHeightLabel.text = resHeight.ToString();
		
		if (screenWidthLabel)
			screenWidthLabel.text = resWidth.ToString();
			
		// Only the width decides: 480 loads SD, 1136 loads HD, and every width above
		// HDResolutionCutOff also loads from the HD folder.
		if(resWidth <= SDResolutionCutOff) {
			// Resources.Load gives null when nothing is at that path, and the as cast gives null
			// for another type; that null then becomes the replacement.
			ReplacementAtlas = Resources.Load("GUI/SD/"+SDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/SD/"+SDFontName, typeof(UIFont)) as UIFont;
			Debug.Log("Setting texture to SD");
		}
		else if(resWidth <= HDResolutionCutOff) {
			ReplacementAtlas = Resources.Load("GUI/HD/"+HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/HD/"+HDFontName, typeof(UIFont)) as UIFont;
			Debug.Log("Setting texture to HD");
		}
		else if(resWidth <= SHDResolutionCutOff) {
			ReplacementAtlas = Resources.Load("GUI/HD/"+HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/HD/"+HDFontName, typeof(UIFont)) as UIFont;
			Debug.Log("Setting texture to HD");
		}
		else {
			ReplacementAtlas = Resources.Load("GUI/HD/"+HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/HD/"+HDFontName, typeof(UIFont)) as UIFont;
			Debug.Log("Setting texture to HD");
		}
		// The replacement redirects everything that uses the reference atlas and font to the
		// loaded ones.
		ReferenceAtlas.replacement = ReplacementAtlas;
		ReferenceFont.replacement = ReplacementFont;
	}
}
