/*
 * Spinning loading icon drawn with its own GUI matrix: while on, each OnGUI rotates it about the z
 * axis by time times speedFactor degrees and places it at the ScreenCtrl centre shifted by a
 * scaled offset.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour {
	public bool on = false;
	public float speedFactor = 200f;
	public Texture2D loadingIndicatorTex;
	
	private Quaternion quat = Quaternion.identity;
	private Rect texRect = new Rect(0f, 0f, 32f, 32f);
	private Matrix4x4 matrix = Matrix4x4.identity;
	private Vector2 offset = Vector2.zero;

	void Start() {
		texRect.width = loadingIndicatorTex.width;
		texRect.height = loadingIndicatorTex.height;
		// Size is read from the assigned texture before it is replaced with the copy from the
		// scale-dependent resource folder.
		loadingIndicatorTex = Resources.Load(ScreenCtrl.instance.ResourcePath + loadingIndicatorTex.name, typeof(Texture2D)) as Texture2D;
	}
	
	public void Show() {
		Show(Vector2.zero);
	}
	
	public void Show(Vector2 pos) {
		offset = pos;
		on = true;
	}
	
	public void Hide() {
		on = false;	
	}
	
	void OnGUI () {
		if(on) {
			quat.eulerAngles = new Vector3(0f, 0f, Time.time * speedFactor);
			matrix = Matrix4x4.TRS(ScreenCtrl.instance.matrixCenter - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f) + new Vector3(offset.x, offset.y, 0f) * ScreenCtrl.instance.ScaleFactor, quat, Vector3.one);
			GUI.matrix = matrix;
			GUI.DrawTexture(ScreenCtrl.instance.ScaledRectCenter(texRect), loadingIndicatorTex);			
		}
	}
}
