/*
 * Picks a resolution tier from the screen width when the object wakes, then points two NGUI
 * reference atlases and one reference font at assets for that tier loaded from Resources. Widths
 * up to SDResolutionCutOff load the SD-named assets from GUI/SD, and every wider screen loads the
 * HD-named assets from GUI/HD. The loaded assets are kept in the private Replacement fields and
 * then assigned to each reference's replacement, so widgets that use the references draw with
 * them. In the editor the whole switch can be skipped.
 */
using UnityEngine;

public class earthQuakeResolutionSwitchController : MonoBehaviour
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

	/// <summary>
	/// These stay null when Awake returns early, or when a path finds nothing of the requested
	/// type, because the as cast yields null.
	/// </summary>
	UIAtlas ReplacementAtlas;
	UIAtlas ReplacementAtlas2;
	UIFont ReplacementFont;
	
	public UILabel screenWidthLabel;
	public UILabel screenHeightLabel;
	public bool disableInEditor = true;
	public int SDResolutionCutOff = 480;
	public int HDResolutionCutOff = 1136;
	public int SHDResolutionCutOff = 2048;
	
	void Awake()
	{
		// Less hassle when testing in the editor
		if(disableInEditor && Application.isEditor)
		{
			// Returning here leaves each reference's replacement as it was already set in the
			// scene.
			return;
		}
		
		int height = Screen.height;
		int width = Screen.width;

		if(screenHeightLabel)
		{ 
			screenHeightLabel.text = height.ToString();
		}
		
		if(screenWidthLabel)
		{
			screenWidthLabel.text = width.ToString();
		}

		//Check current screen resolution width to see if it is larger than the breakpoint
		if(width <= SDResolutionCutOff)
		{
			// The cutoffs are inclusive. With the defaults, a width of 480 lands here, and 481
			// through 1136 goes to the next branch.
			ReplacementAtlas = Resources.Load("GUI/SD/" + SDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementAtlas2 = Resources.Load("GUI/SD/" + SDAtlasName2, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/SD/" + SDFontName, typeof(UIFont)) as UIFont;

			Debug.Log("Setting texture to SD");
		}

		else if(width <= HDResolutionCutOff)
		{
			ReplacementAtlas = Resources.Load("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementAtlas2 = Resources.Load("GUI/HD/" + HDAtlasName2, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;

			Debug.Log("Setting texture to HD");
		}

		else if(width <= SHDResolutionCutOff)
		{
			ReplacementAtlas = Resources.Load("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementAtlas2 = Resources.Load("GUI/HD/" + HDAtlasName2, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;

			Debug.Log("Setting texture to HD");
		}

		else
		{
			ReplacementAtlas = Resources.Load("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementAtlas2 = Resources.Load("GUI/HD/" + HDAtlasName2, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/HD/" + HDFontName, typeof(UIFont)) as UIFont;
			
			Debug.Log("Setting texture to HD");
		}

		// All three references are used without a null check, so each must be assigned whenever
		// Awake gets past the editor check.
		ReferenceAtlas.replacement = ReplacementAtlas;
		ReferenceAtlas2.replacement = ReplacementAtlas2;
		ReferenceFont.replacement = ReplacementFont;
	}
}
