/*
 * Scrolls a material's main texture offset each frame and fades its _Color toward renderColor;
 * Reset puts back the offset, colour and divisor captured in Awake. Blocking an axis pins that
 * coordinate to its starting offset.
 */
using UnityEngine;

public class MoveUV : MonoBehaviour {
		
	public enum BlockUV{
		none,
		blockX,
		blockY,
	}
	public BlockUV block = BlockUV.none;
	public Color renderColor;
		
	public float offsetDivisor = 10.0f;
	
	
	private Vector3 startOffset;
	private float startDivisor;
	private Color startColor;
	
	private Color currentColor;
	private int colorID;
	void Awake()
	{
		startOffset = GetComponent<Renderer>().material.mainTextureOffset;
		startDivisor = offsetDivisor;
		colorID = Shader.PropertyToID("_Color");
		startColor = GetComponent<Renderer>().material.GetColor(colorID);
		// The colour starts at the original RGB with alpha 0, and Update only lerps toward
		// renderColor, so the material stays transparent until renderColor is changed.
		renderColor = new Color(startColor.r, startColor.g,startColor.b,0);
		GetComponent<Renderer>().material.SetColor(colorID,renderColor);
		currentColor = new Color(0,0,0,0);
	}
	
	public void Reset()
	{
		GetComponent<Renderer>().material.mainTextureOffset = startOffset;
		renderColor = new Color(startColor.r, startColor.g,startColor.b,0);
		GetComponent<Renderer>().material.SetColor(colorID,renderColor);
		offsetDivisor = startDivisor;
		currentColor = new Color(0,0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 offset = GetComponent<Renderer>().material.mainTextureOffset;
		// A zero divisor is replaced by 0.00001, which gives a very fast scroll.
		if (offsetDivisor == 0)
			offsetDivisor = 0.00001f;
		
		// Both axes advance by deltaTime/offsetDivisor; with divisor 10 at 60 fps that is about
		// 0.0017 per frame, one full cycle in 10 seconds.
		offset += Vector2.one * (Time.deltaTime / offsetDivisor) ;
		switch (block)
		{
			case BlockUV.blockX:
				// Once a coordinate reaches magnitude 1 it wraps back to 0.
				if (Mathf.Abs(offset.y) >= 1f)
					offset.y = 0; // prepare for reset
				offset = new Vector2(startOffset.x, offset.y);
				break;
			case BlockUV.blockY:
				if (Mathf.Abs(offset.x) >= 1f)
					offset.x = 0; // prepare for reset
				offset = new Vector2(offset.x, startOffset.y);
				break;
			case BlockUV.none:
			default:
				if (Mathf.Abs(offset.y) >= 1f)
					offset.y = 0; // prepare for reset
				
				if (Mathf.Abs(offset.x) >= 1f)
					offset.x = 0; // prepare for reset
				break;
		}
		// Factor deltaTime/2 closes about 0.8% of the remaining gap per frame at 60 fps, so the
		// colour eases in without landing exactly.
		currentColor = Color.Lerp(GetComponent<Renderer>().material.GetColor(colorID), renderColor, Time.deltaTime / 2);
		GetComponent<Renderer>().material.SetColor(colorID,currentColor);
		GetComponent<Renderer>().material.mainTextureOffset = offset;
	}
}
