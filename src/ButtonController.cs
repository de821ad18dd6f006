/*
 * Fades a button's mesh between its normal and disabled colours with a short colour tween.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour 
{
	public GameObject tweenTarget; //Grab the button mesh so it can be tweened
	
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.gray;
	
	public bool saveDefaultColorAtStart = true;
	
	void Start ()
	{
		if (tweenTarget == null)
		{
			// Without an assigned target, the first child becomes the tweened mesh.
			tweenTarget = transform.GetChild(0).gameObject;
		}
		
		if (saveDefaultColorAtStart)
		{
			// Overwrites the inspector's defaultColor with the first widget colour found under the
			// target.
			UIWidget tweenTargetWidget = tweenTarget.GetComponentInChildren<UIWidget>();
			defaultColor = tweenTargetWidget.color;
		}
	}
	
	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		Color desiredColor = shouldBeEnabled ? defaultColor : disabledColor;
		
		TweenColor tweenColorComponent = TweenColor.Begin(tweenTarget, 0.15f, desiredColor);
		
		if (immediate)
		{
			// Jumps straight to the final colour and disables the tween instead of fading over
			// 0.15 seconds.
			tweenColorComponent.color = desiredColor;
			tweenColorComponent.enabled = false;
		}
	}
}
