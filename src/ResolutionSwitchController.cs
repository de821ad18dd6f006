/*
 * Picks user-interface art by screen width once at startup. It loads two atlases and one font from
 * Resources under GUI/SD/ or GUI/HD/. It then sets them as the replacements of the three reference
 * assets, so anything pointing at a reference draws from the loaded copy. Optional labels show the
 * measured width and height. The choice is made only in Awake, so a later change of resolution
 * keeps the first choice.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour
{

	public UIAtlas ReferenceAtlas;
	public string SDAtlasName;
	public string HDAtlasName;
	public string SHDAtlasName;
	public UIAtlas ReferenceAtlas2;
	public string SDAtlasName2;
	public string HDAtlasName2;
	public string SHDAtlasName2;
	public UIFont ReferenceFont;
	public string SDFontName;
	public string HDFontName;
	public string SHDFontName;
	   
	private UIAtlas ReplacementAtlas;
	private UIAtlas ReplacementAtlas2;
	private UIFont ReplacementFont;
	public UILabel screenWidthLabel;
	public UILabel screenHeightLabel;
	public bool disableInEditor = true;
	   
	public int SDResolutionCutOff = 480;
	public int HDResolutionCutOff = 1136;
	public int SHDResolutionCutOff = 2048;

	void Awake()
	{
		// In the editor with the flag set, nothing is loaded or assigned, so the references keep
		// whatever replacement they already held.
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
                
			// The cutoffs are inclusive and are tested in rising order against width only: a
			// 480-wide screen gets SD, 750 gets HD, and 2560 falls to the final branch.
			if (width <= SDResolutionCutOff) {
			//SD
			ReplacementAtlas = Resources.Load ("GUI/SD/" + SDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementAtlas2 = Resources.Load ("GUI/SD/" + SDAtlasName2, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load ("GUI/SD/" + SDFontName, typeof(UIFont)) as UIFont;
            
				Debug.Log ("Setting texture to SD");
		}
		else if (width <= HDResolutionCutOff) {
			//HD
			ReplacementAtlas = Resources.Load ("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementAtlas2 = Resources.Load ("GUI/HD/" + HDAtlasName2, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load ("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;
            
				Debug.Log ("Setting texture to HD");
		}
		else if (width <= SHDResolutionCutOff) {
			//SHD - Note: for SHD we use the HD assets in case the target device does not have enough RAM to support the texture atlas sizes
			ReplacementAtlas = Resources.Load ("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementAtlas2 = Resources.Load ("GUI/HD/" + HDAtlasName2, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load ("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;
            
				Debug.Log ("Setting texture to HD");
		}
		else {
			// v2 of the package assumes that SHD and larger are using HD assets 
				ReplacementAtlas = Resources.Load ("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementAtlas2 = Resources.Load ("GUI/HD/" + HDAtlasName2, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load ("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;
            
				Debug.Log ("Setting texture to HD");            
		}
        
			ReferenceAtlas.replacement = ReplacementAtlas;
		ReferenceAtlas2.replacement = ReplacementAtlas2;
		ReferenceFont.replacement = ReplacementFont;
	}       
}
