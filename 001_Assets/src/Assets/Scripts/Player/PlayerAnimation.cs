/*
 * Each time it is enabled, tweens the object from where it stands to a preset destination with a
 * quadratic ease-in, and raises onAnimationComplete when the tween ends. Disabling removes an
 * unfinished tween.
 */
using System;
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
	public float duration = 1f;

	/// <summary>
	/// Starts with an empty handler so it can be invoked without a null check.
	/// </summary>
	public event Action onAnimationComplete = delegate {};

	Vector2		_destination;
	GoTween		_tween;

	void OnEnable()
	{
		// Reads _destination now, so SetAnimationData only takes effect if it is called before
		// enabling.
		_tween = new GoTween(transform, duration, new GoTweenConfig().position(_destination).onComplete(OnAnimationComplete).setEaseType(GoEaseType.QuadIn));
		Go.addTween(_tween);
	}

	void OnDisable()
	{
		if (_tween != null)
		{
			Go.removeTween(_tween);
			_tween = null;
		}
	}

	public void SetAnimationData(Vector2 destination)
	{
		_destination = destination;
	}

	void OnAnimationComplete(AbstractGoTween tween)
	{
		onAnimationComplete();
	}
}
