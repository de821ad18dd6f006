/*
 * Fades every Dissolve-shader material under this object in or out over time. Awake sets each such
 * material to valueAtStart. DissolveObj and DissolveObjOut activate the object and start one
 * shared coroutine that ramps the color alpha or _SliceAmount frame by frame, and the fade-out
 * ends by deactivating the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DissolveObject : MonoBehaviour
{

	private Renderer[] renderers;
	public float valueAtStart = 0.5f;



	void Awake(){
		renderers = gameObject.GetComponentsInChildren<Renderer>(true);

		bool hasDissolveMaterial = false;

		for (int iChildren = 0; iChildren <renderers.Length; iChildren++) {
			foreach(Material mat in renderers[iChildren].materials){
				if( mat.shader.name == "Dissolve/DissolveEmissive" ||
				   mat.shader.name == "Dissolve/Diffuse" ||
				   mat.shader.name == "Dissolve/Specular" ||
				   mat.shader.name == "Dissolve/Reflective"){
					mat.SetColor("_Color", new Color(mat.color.r, mat.color.g, mat.color.b, valueAtStart));
					hasDissolveMaterial = true;
				}
				else if( mat.shader.name == "Dissolve/DissolvingWithTexture" ){
					if( mat.HasProperty("_SliceAmount") ){
						mat.SetFloat("_SliceAmount", valueAtStart);
						
					}
					hasDissolveMaterial = true;
				}					
			}
		}
		
		if( !hasDissolveMaterial ){
			Debug.LogWarning("DissolveObject effect need at least one Dissolve material! Check the " + gameObject.name + " object and children.");			
		}
	}

	public void DissolveObj(float dissolveAlphaDestination , float timeToDissolve)
	{
		// Activation comes first because Unity cannot start a coroutine on an inactive object.
		gameObject.SetActive(true);
		StartCoroutine(DissolveObjRoutine(dissolveAlphaDestination, timeToDissolve, false));
	}

	public void DissolveObjOut(float dissolveAlphaStartingFrom , float timeToDissolve)
	{
		gameObject.SetActive(true);
		StartCoroutine(DissolveObjRoutine(dissolveAlphaStartingFrom, timeToDissolve, true));
	}




	IEnumerator DissolveObjRoutine(float dissolveAlphaStartingFrom ,float timeToDissolve, bool isFadeOut)
	{
		float t = 0.001f;
		float sliceAmount = 0;

		// Fetched again so that renderers added after Awake are included.
		renderers = gameObject.GetComponentsInChildren<Renderer>(true);

		while (t < 1f) {

			// t climbs by this frame's share of timeToDissolve: over 2 s at 60 fps that is about
			// 0.0083 per frame, ending after roughly 120 frames, while a timeToDissolve of zero
			// ends the loop after one frame.
			t += Time.deltaTime / timeToDissolve;
			sliceAmount = dissolveAlphaStartingFrom * t;
			
			for (int iChildren = 0; iChildren <renderers.Length; iChildren++) {
				foreach(Material mat in renderers[iChildren].materials){
					if( mat.shader.name == "Dissolve/DissolveEmissive" ||
					   mat.shader.name == "Dissolve/Diffuse" || 
					   mat.shader.name == "Dissolve/Specular" || 
					   mat.shader.name == "Dissolve/Reflective"){
						
						if( mat.HasProperty("_Color")){
							Color matColor = mat.color;
							// Fade-out runs from dissolveAlphaStartingFrom down toward zero.
							if( isFadeOut )
								matColor.a = dissolveAlphaStartingFrom - sliceAmount;
							else
							{
								matColor.a = sliceAmount;
								// t can pass 1 on the last frame; for example, 1.01 with a
								// destination of 0.8 gives 0.808, which is clamped back to 0.8.
								if(matColor.a > dissolveAlphaStartingFrom)
									matColor.a = dissolveAlphaStartingFrom;
							}
							
							mat.SetColor("_Color", matColor);
						}					
					}
					else if( mat.shader.name == "Dissolve/DissolvingWithTexture" ){
						if( mat.HasProperty("_SliceAmount")){
							if(!isFadeOut)
								mat.SetFloat("_SliceAmount", sliceAmount);
							else
								mat.SetFloat("_SliceAmount", dissolveAlphaStartingFrom - sliceAmount);
						}
					}
				}
			}
			yield return null;
		}

		if (isFadeOut)
			this.gameObject.SetActive (false);


		
	}

}
