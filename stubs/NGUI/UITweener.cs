// Stand-in for NGUI's UITweener: the base of the Tween* components. While enabled, each Update moves the tween
// factor by the frame's delta time (unscaled when ignoreTimeScale) over duration, after an optional delay, in
// the play direction, and applies the subclass' value at that factor through animationCurve (linear if null).
// Style Once stops at the end: the tween disables itself, then runs onFinished with UITweener.current set to
// it (so a callback may replay it). Loop starts over; PingPong turns around at each end.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public static UITweener current;

	public Style style = Style.Once;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float _factor;
	int _sign = 1;
	bool _started;
	float _delayLeft;

	public Direction direction
	{
		get { return _sign < 0 ? Direction.Reverse : Direction.Forward; }
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Sets the direction and lets the tween run from where it is now.
	public void Play(bool forward)
	{
		_sign = forward ? 1 : -1;
		enabled = true;
	}

	public void Toggle()
	{
		Play(_sign < 0);
	}

	// Goes back to the start of the current direction (0 forward, 1 reverse), shows it, and re-arms the delay.
	public void ResetToBeginning()
	{
		_started = false;
		_factor = _sign < 0 ? 1f : 0f;
		Sample(_factor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float t = Mathf.Clamp01(factor);
		if (animationCurve != null)
			t = animationCurve.Evaluate(t);
		OnUpdate(t, isFinished);
	}

	// Applies the tweened value at t (0 = from, 1 = to; a curve may go beyond).
	protected abstract void OnUpdate(float t, bool isFinished);

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!_started)
		{
			_started = true;
			_delayLeft = delay;
		}
		if (_delayLeft > 0f)
		{
			_delayLeft -= delta;
			if (_delayLeft > 0f)
				return;
			delta = -_delayLeft;
			_delayLeft = 0f;
		}
		float step = duration > 0f ? delta / duration : 1f;
		_factor += _sign * step;

		if (style == Style.Loop)
		{
			_factor -= Mathf.Floor(_factor);
		}
		else if (style == Style.PingPong)
		{
			// Fold the factor back into 0..1; every odd fold turns the direction round.
			if (_factor < 0f || _factor > 1f)
			{
				float folded = _factor - 2f * Mathf.Floor(_factor / 2f);
				if (folded > 1f)
				{
					_factor = 2f - folded;
					_sign = -_sign;
				}
				else
				{
					_factor = folded;
				}
			}
		}
		else if ((_sign > 0 && _factor >= 1f) || (_sign < 0 && _factor <= 0f))
		{
			Finish();
			return;
		}
		Sample(_factor, false);
	}

	void Finish()
	{
		_factor = _sign > 0 ? 1f : 0f;
		Sample(_factor, true);
		enabled = false;
		UITweener previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
		}
		finally
		{
			current = previous;
		}
	}
}
