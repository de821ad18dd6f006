// Stand-in for the NGUI user interface kit: widgets, sprites, labels, panels, sliders, buttons,
// toggles, atlases and fonts. Nothing is drawn; each type only keeps the state the game sets and reads.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	// Sizes the widget to its art; there is no art here, so it does nothing.
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName;
	float fill = 1f;

	public float fillAmount {
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
	public UIWidget foregroundWidget;
	float current;

	// 0..1; a sprite foreground shows it as its fill amount.
	public float value {
		get { return current; }
		set {
			current = Mathf.Clamp01(value);
			if (foregroundWidget is UISprite sprite) sprite.fillAmount = current;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIButton : MonoBehaviour
{
	// The object whose widget gets coloured (this object when unset).
	public GameObject tweenTarget;
	// The widget's colour when the button wakes.
	public Color defaultColor;
	public Color disabledColor = Color.gray;
	bool colorSaved;

	void Awake() { Init(); }

	void Init() {
		if (colorSaved) return;
		colorSaved = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponentInChildren<UIWidget>();
		if (w != null) defaultColor = w.color;
	}

	// Sets the target widget to the normal colour (enabled) or the disabled colour at once.
	public void UpdateColor(bool shouldBeEnabled) {
		Init();
		UIWidget w = tweenTarget.GetComponentInChildren<UIWidget>();
		if (w != null) w.color = shouldBeEnabled ? defaultColor : disabledColor;
	}
}

public class UIAtlas : MonoBehaviour
{
	// The atlas used in this one's place (chosen by screen resolution).
	public UIAtlas replacement;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
