/*
 * Does the same width-based switch as the two-atlas version, but for a single NGUI reference
 * atlas. In Awake it can show the screen size in two labels, then loads the SD atlas from GUI/SD
 * when the width is at most SDResolutionCutOff and the HD atlas from GUI/HD otherwise. Finally it
 * sets that atlas as the reference's replacement.
 */
using UnityEngine;

public class mainMenuResolutionSwitchController : MonoBehaviour
{
	public UIAtlas ReferenceAtlas;
	public string SDAtlasName;
	public string HDAtlasName;
	public string SHDAtlasName;

	UIAtlas ReplacementAtlas;
	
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
			// Returning here keeps the reference's existing replacement.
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
			ReplacementAtlas = Resources.Load("GUI/SD/" + SDAtlasName, typeof(UIAtlas)) as UIAtlas;
			Debug.Log("Setting texture to SD");
		}

		else if(width <= HDResolutionCutOff)
		{
			ReplacementAtlas = Resources.Load("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			Debug.Log("Setting texture to HD");
		}

		else if(width <= SHDResolutionCutOff)
		{
			ReplacementAtlas = Resources.Load("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			Debug.Log("Setting texture to HD");
		}

		else
		{
			ReplacementAtlas = Resources.Load("GUI/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			Debug.Log("Setting texture to HD");
		}

		// If the load found no atlas of that type, this assigns null.
		ReferenceAtlas.replacement = ReplacementAtlas;
	}
}
