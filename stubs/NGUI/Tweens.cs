// Stand-in for the NGUI tweens: a tween runs in Update while it is enabled, moving its factor from 0
// to 1 (or back) over duration seconds after delay, and applies from..to at that factor. A Once tween
// disables itself at the end and sends callWhenFinished to eventReceiver.
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Forward = 1 }
}

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	// Real time, so the interface keeps moving while the game is paused (Time.timeScale 0).
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	bool forward = true;
	float waited, lastRealTime;

	public float tweenFactor {
		get { return factor; }
		set { factor = Mathf.Clamp01(value); Sample(false); }
	}
	public AnimationOrTween.Direction direction {
		get { return forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse; }
	}

	void OnEnable() {
		waited = 0f;
		lastRealTime = Time.realtimeSinceStartup;
	}

	void Update() {
		float now = Time.realtimeSinceStartup;
		float delta = ignoreTimeScale ? now - lastRealTime : Time.deltaTime;
		lastRealTime = now;
		if (waited < delay) {
			waited += delta;
			if (waited < delay) return;
			delta = waited - delay;
		}
		float step = duration > 0f ? delta / duration : 1f;
		factor += forward ? step : -step;

		if (style == Style.Loop) {
			if (factor > 1f || factor < 0f) factor -= (float)System.Math.Floor(factor);
		}
		else if (style == Style.PingPong) {
			if (factor > 1f) { factor = 2f - factor; forward = false; }
			else if (factor < 0f) { factor = -factor; forward = true; }
		}
		else if (duration <= 0f || (forward ? factor >= 1f : factor <= 0f)) {
			factor = Mathf.Clamp01(factor);
			Sample(true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			return;
		}
		Sample(false);
	}

	void Sample(bool finished) { OnUpdate(factor, finished); }

	protected virtual void OnUpdate(float factor, bool isFinished) { }

	// Runs the tween towards its end (forward) or its start, from where it is now.
	public void Play(bool forward) {
		this.forward = forward;
		enabled = true;
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Puts the tween back at the start of its current direction and restarts its delay.
	public void ResetToBeginning() {
		waited = 0f;
		factor = forward ? 0f : 1f;
		Sample(false);
	}

	// Gets (or adds) the tween of type T on go and starts it afresh, forward, over duration.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.style = Style.Once;
		comp.duration = duration;
		comp.delay = 0f;
		comp.forward = true;
		comp.factor = 0f;
		comp.waited = 0f;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	// The colour of the widget on this object (or under it).
	public Color color {
		get { UIWidget w = GetComponentInChildren<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponentInChildren<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float f, bool isFinished) { color = Color.Lerp(from, to, f); }

	// Tweens go's widget from its current colour to color over duration seconds.
	public static TweenColor Begin(GameObject go, float duration, Color color) {
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	// The alpha of the widget on this object, or else of its panel.
	public float alpha {
		get {
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set {
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float f, bool isFinished) { alpha = Mathf.Lerp(from, to, f); }
}
