// Stand-in for GoKit's enums (GoEaseType, GoLoopType, GoUpdateType, GoShakeType) and its easing functions,
// which map the linear time of an iteration (0..1) to the eased progress of the value.
using System;

public enum GoEaseType
{
	Linear,
	QuadIn,
	QuadOut,
	QuadInOut,
	CubicIn,
	CubicOut,
	CubicInOut,
	ExpoIn,
	ExpoOut,
	ExpoInOut,
	BackIn,
	BackOut,
	BackInOut
}

public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}

public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}

public enum GoShakeType
{
	Position,
	Scale,
	Eulers
}

static class GoEasing
{
	const float Overshoot = 1.70158f;

	internal static float ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.QuadIn:
				return t * t;
			case GoEaseType.QuadOut:
				return t * (2f - t);
			case GoEaseType.QuadInOut:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case GoEaseType.CubicIn:
				return t * t * t;
			case GoEaseType.CubicOut:
				return 1f - (1f - t) * (1f - t) * (1f - t);
			case GoEaseType.CubicInOut:
				return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case GoEaseType.ExpoIn:
				return t <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (t - 1.0));
			case GoEaseType.ExpoOut:
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
			case GoEaseType.ExpoInOut:
				if (t <= 0f || t >= 1f)
					return t <= 0f ? 0f : 1f;
				return t < 0.5f
					? 0.5f * (float)Math.Pow(2.0, 20.0 * t - 10.0)
					: 1f - 0.5f * (float)Math.Pow(2.0, 10.0 - 20.0 * t);
			case GoEaseType.BackIn:
				return backIn(t, Overshoot);
			case GoEaseType.BackOut:
				return 1f - backIn(1f - t, Overshoot);
			case GoEaseType.BackInOut:
				return t < 0.5f
					? 0.5f * backIn(2f * t, Overshoot * 1.525f)
					: 1f - 0.5f * backIn(2f - 2f * t, Overshoot * 1.525f);
			default:
				return t;
		}
	}

	// Pulls back by the overshoot before it goes forward: 0 at 0 and 1 at 1, below 0 on the way.
	static float backIn(float t, float overshoot)
	{
		return t * t * ((overshoot + 1f) * t - overshoot);
	}
}
