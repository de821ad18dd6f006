/*
 * Waits briefly, loads the saved screenshot PNG from persistent storage onto this object's
 * material, then plays four button tweens and closes the Android progress dialog.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class snapShotLoader : MonoBehaviour {
	public GameObject backShareTween;
	public GameObject diskTween;
	public GameObject emailTween;
	public GameObject closeTween;
	/// <summary>
	/// Holds the last loaded texture so the next load can destroy it.
	/// </summary>
	private Texture2D shot;
	
	IEnumerator OnScreenShot() {
		yield return new WaitForSeconds(0.5f);
		string filelocation = "file://" + Application.persistentDataPath + "/Screenshot.png";
		var www = new WWW(filelocation);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log (www.error + " texture not loaded");
			// A fresh copy of this coroutine starts after each error and waits another half
			// second, so a missing file is retried with no limit.
			StartCoroutine(OnScreenShot());
		} else {
			// The texture of the snapshot before is let go, as each load makes a new one.
			Destroy(shot);
			shot = www.texture;
			GetComponent<Renderer>().material.mainTexture = shot;
			// Each tween is enabled before Play(true) so that it can run its motion.
			closeTween.GetComponent<TweenPosition>().enabled = true;
			closeTween.GetComponent<TweenPosition>().Play( true );
			diskTween.GetComponent<TweenPosition>().enabled = true;
			diskTween.GetComponent<TweenPosition>().Play( true );
			backShareTween.GetComponent<TweenPosition>().enabled = true;
			backShareTween.GetComponent<TweenPosition>().Play( true );
			emailTween.GetComponent<TweenPosition>().enabled = true;
			emailTween.GetComponent<TweenPosition>().Play( true );
			EtceteraAndroid.hideProgressDialog();
			Debug.Log ("texture added");
		}
	}
}
