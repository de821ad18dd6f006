/*
 * Picks one atlas and one font by screen width at startup. It loads them from Resources under
 * GUI/SD/ or GUI/HD/ and sets them as the replacements of the reference atlas and font. Optional
 * labels show the measured width and height.
 */
using UnityEngine;

public class arResolutionSwitchController : MonoBehaviour
{

	public UIAtlas ReferenceAtlas;
	public string SDAtlasName;
	public string HDAtlasName;
	public string SHDAtlasName;
	public UIFont ReferenceFont;
	public string SDFontName;
	public string HDFontName;
	public string SHDFontName;
	   
	private UIAtlas ReplacementAtlas;
	private UIFont ReplacementFont;
	public UILabel screenWidthLabel;
	public UILabel screenHeightLabel;
	public bool disableInEditor = true;
	   
	public int SDResolutionCutOff = 480;
	public int HDResolutionCutOff = 1136;
	public int SHDResolutionCutOff = 2048;

	void Awake()
	{
		// With the flag set inside the editor it returns before loading, leaving existing
		// replacements in place.
		if (disableInEditor & Application.isEditor)
		return;
        
			int height = Screen.height;
		int width = Screen.width;
        
			if (screenHeightLabel){
			screenHeightLabel.text = height.ToString();
		}
        
			if (screenWidthLabel){
			screenWidthLabel.text = width.ToString();
		}
                
			// Width alone decides, with inclusive cutoffs checked in rising order: 320 gives SD,
			// 1136 still gives HD, and anything wider than HDResolutionCutOff loads HD assets too.
			if (width <= SDResolutionCutOff) {
			//SD
			ReplacementAtlas = Resources.Load ("GUI/SD/" + SDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load ("GUI/SD/" + SDFontName, typeof(UIFont)) as UIFont;
            
				Debug.Log ("Setting texture to SD");
		}
		else if (width <= HDResolutionCutOff) {
			//HD
			ReplacementAtlas = Resources.Load ("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load ("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;
            
				Debug.Log ("Setting texture to HD");
		}
		else if (width <= SHDResolutionCutOff) {
			//SHD - Note: for SHD we use the HD assets in case the target device does not have enough RAM to support the texture atlas sizes
			ReplacementAtlas = Resources.Load ("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			
			ReplacementFont = Resources.Load ("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;
            
				Debug.Log ("Setting texture to HD");
		}
		else {
			// v2 of the package assumes that SHD and larger are using HD assets 
				ReplacementAtlas = Resources.Load ("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			
			ReplacementFont = Resources.Load ("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;
            
				Debug.Log ("Setting texture to HD");            
		}
        
			// If either asset failed to load, the cast yields null and that null becomes the
			// replacement.
			ReferenceAtlas.replacement = ReplacementAtlas;
		
		ReferenceFont.replacement = ReplacementFont;
	}       
}
