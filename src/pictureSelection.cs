/*
 * Loads a named picture from the Resources folder onto this object's material and shows the
 * matching credit line on a label. The label is cleared for names it does not know.
 */
using UnityEngine;

public class pictureSelection : MonoBehaviour {	
	public Texture2D eventImage;	
	public UILabel copyright;
	
	/// <summary>
	/// Resources.Load returns null when no asset matches the path, so an unknown name leaves the
	/// material with no main texture.
	/// </summary>
	void changeMaterial(string imageNameValue) {
		// Load images from resources
		eventImage = Resources.Load("eventPictures/" + imageNameValue, typeof(Texture2D)) as Texture2D;
		// set material to event picture
		GetComponent<Renderer>().material.mainTexture = eventImage;

		// copywrite information
		if (imageNameValue == "japan"){
			// Names are compared exactly and case-sensitively, so "Japan" gets an empty credit.
			copyright.text = "Copyright: Press Association Images/AP Photo";
		}
		else if (imageNameValue == "chile") {
			copyright.text = "Copyright: Sam Porter/Paris Match via Getty Images";
		}		
		else if (imageNameValue == "ocean") {
			copyright.text = "Copyright: Press Association Images/AP Photo";
		}		
		else if (imageNameValue == "katrina") {
			copyright.text = "Copyright: Press Association Images/AP Photo";
		}		
		else if (imageNameValue == "zoe") {
			copyright.text = "Copyright: Getty Images/Lee Carter/Australian Defense Force";
		}
		else if (imageNameValue == "tip") {
			copyright.text = "Copyright: National Oceanic and Atmospheric Administration";
		}
		
		// shared content, please credit National Geographic!
		else if (imageNameValue == null) {
			copyright.text = string.Empty;
		}
		else {copyright.text = string.Empty;}
	}
}
