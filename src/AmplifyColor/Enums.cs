/// <summary>
/// Plain enumerations with explicit integer values. Only AnimationOrTween's Direction and
/// DisableCondition use negative numbers; every other enum counts up from zero.
/// </summary>
public enum AudioEmitterOption {
	HitPosition = 0,
	FollowThis = 1,
	FollowCollider = 2,
	None = 3,
}

public enum AudioState {
	none = 0,
	playing = 1,
	stop = 2,
	pause = 3,
	dalayed = 4,
}

public enum Channel {
	Music = 0,
	Voice = 1,
	Fx = 2,
	None = 3,
}

public enum FalloffModes {
	None = 0,
	MinMax = 1,
	ExponentialDecay = 2,
}

public enum LimitVelocityModes {
	Clamp = 0,
	Ease = 1,
}

public enum MaskModes {
	Hard = 0,
	Soft = 1,
}

public enum MassModes {
	IgnoreMass = 0,
	UseMass = 1,
}

public enum PlaneModes {
	infinite = 0,
	clamped = 1,
}

public enum PlaylistOption {
	onceContinuous = 0,
	continuous = 1,
	onceRandom = 2,
	continuousRandom = 3,
	singleTrack = 4,
}

namespace AmplifyColor {
	public enum Quality {
		Mobile = 0,
		Standard = 1,
	}
}

namespace AnimationOrTween {
	public enum Direction {
		/// <summary>
		/// Reverse, Toggle and Forward sit at -1, 0 and 1, so casting a Direction to int gives its
		/// sign.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum DisableCondition {
		/// <summary>
		/// DisableCondition uses the same signed layout as Direction: the reverse case is -1, the
		/// neutral case is 0 and the forward case is 1.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum EnableCondition {
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	public enum Trigger {
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
