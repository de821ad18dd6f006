/*
 * Plain serializable record for one country: code, name, continent, coordinates and spoken
 * languages, with three constructors that fill progressively more of it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class CountryInfo {
	public string countryCode = String.Empty;
	public string countryName = String.Empty;
	public string continentName = String.Empty;
	public float lng = 0f;
	public float lat = 0f;
	/// <summary>
	/// Starts empty, and only the six-argument constructor adds to it, copying each entry of the
	/// given array in order; a null array there throws.
	/// </summary>
	public List<string> languages = new List<string>();
	
	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName) {
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = 0f;
		lat = 0f;
	}
	
	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat) {
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = newLng;
		lat = newLat;
	}
	
	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat, string[] newLanguages) {
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = newLng;
		lat = newLat;
		for(int a = 0; a < newLanguages.Length; a++) {
			languages.Add(newLanguages[a]);
		}
	}
}
