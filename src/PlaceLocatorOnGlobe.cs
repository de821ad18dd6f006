/*
 * Turns a locator on its parent globe to the detected coordinates. Start waits for
 * CountryDetection to finish, then PlaceAt targets Euler angles of minus latitude and minus
 * longitude, applied at once or eased toward in Update, and points the object at its parent.
 */
using UnityEngine;
using System.Collections;

public class PlaceLocatorOnGlobe : MonoBehaviour {

	public CountryDetection countryDetection;
	public bool updateAutomatically;
	public bool smoothMovement;
	private float savedLng = 0f;
	private float savedLat = 0f;
	private Vector3 targetEulerAngles = Vector3.zero;
	private Vector3 currentEulerAngles = Vector3.zero;

	IEnumerator Start () {
		currentEulerAngles = transform.localEulerAngles;
		while(!countryDetection.done) {
			yield return null;	
		}
		Debug.Log("PlaceLocator: Country Detected, Rotating Locator!");
		// Zero in either coordinate counts as unknown, so no placement happens.
		if(countryDetection.lat != 0f && countryDetection.lng != 0f) {
			PlaceAt(countryDetection.lng, countryDetection.lat);		
		}
	}
	
	public void PlaceAt(float lng, float lat) {
		targetEulerAngles = new Vector3(-lat, -lng, 0f);
		if(!smoothMovement) {
			transform.localEulerAngles = targetEulerAngles;
			transform.LookAt(transform.parent);
		}				
		
		savedLat = lat;
		savedLng = lng;
	}
	
	void Update () {
		if(updateAutomatically) {
			if(savedLat != countryDetection.lat || savedLng != countryDetection.lng) {
				PlaceAt(countryDetection.lng, countryDetection.lat);
			}			
		}
		if(smoothMovement) {
			// Easing stops once the squared angle gap falls to 10 or below.
			if((transform.localEulerAngles - targetEulerAngles).sqrMagnitude > 10f) {					
				currentEulerAngles = new Vector3(Mathf.Lerp(currentEulerAngles.x, targetEulerAngles.x, 2f * Time.smoothDeltaTime), Mathf.Lerp(currentEulerAngles.y, targetEulerAngles.y, 2f * Time.smoothDeltaTime), 0f);
				transform.localEulerAngles = currentEulerAngles;
				transform.LookAt(transform.parent);
			}			
		}
	}

}
