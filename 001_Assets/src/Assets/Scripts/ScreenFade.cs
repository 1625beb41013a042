/*
 * Plays one UITweener forwards to fade in and backwards to fade out, and broadcasts onFadeComplete
 * with true when the finished tween ran forward.
 */
using UnityEngine;

public class ScreenFade : MonoBehaviour {
	static public event System.Action<bool> onFadeComplete = delegate {};

	UITweener _tweener;

	void Awake () {
		_tweener = GetComponent<UITweener>();
		_tweener.ResetToBeginning();
	}

	public void FadeIn () {
		// The first PlayForward sets the direction so ResetToBeginning snaps to the forward start,
		// letting the second call play the full fade.
		_tweener.PlayForward();
		_tweener.ResetToBeginning();
		_tweener.PlayForward();
	}

	public void FadeOut () {
		_tweener.PlayReverse();
		_tweener.ResetToBeginning();
		_tweener.PlayReverse();
	}

	public void Skip (bool isForward = true) {
		if (isForward) {
			_tweener.PlayReverse();
		} else {
			_tweener.PlayForward();
		}
		_tweener.ResetToBeginning();
	}

	public void OnTweenFinished () {
		onFadeComplete(_tweener.direction == AnimationOrTween.Direction.Forward);
	}
}
