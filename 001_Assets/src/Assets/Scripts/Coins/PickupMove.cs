/*
 * Gives an idle pickup a drifting float. Two frames after enabling, it records its resting
 * position and sprite scale and tilts itself randomly, then chains random position tweens, each
 * paired with a ping-ponging squash of the sprite child.
 */
using UnityEngine;
using System.Collections;

public class PickupMove : MonoBehaviour 
{
	public Vector2	hRange;
	public Vector2	vRange;
	public Vector2	durationRange;

	GoTween		_float;
	GoTween		_scale;
	Transform	_tSprtPickup;
	Vector3		_originalPos;
	Vector3		_orginalScale;

	void Awake()
	{
		_tSprtPickup = transform.FindChild("SprtPickup");
	}

	void OnEnable()
	{
		StartCoroutine("FloatCR");
	}

	void OnDisable()
	{
		StopFloat();
		// Stopping the coroutine as well keeps a pending FloatCR from starting tweens after the
		// component is disabled.
		StopCoroutine("FloatCR");
	}

	IEnumerator FloatCR() 
	{
		yield return null;
		yield return null;

		// Read only after two skipped frames, so the base reflects where the object stands by
		// then.
		_originalPos = transform.localPosition;
		_orginalScale = _tSprtPickup.localScale;

		transform.rotation = Quaternion.Euler(0, 0, Random.Range(-10f, 10f));
		StartFloat(null);
	}
		
	void StartFloat(AbstractGoTween tween)
	{
		// Each target is a random offset from the recorded position, not from the last target, so
		// the drift stays within hRange and vRange.
		Vector3 newPos = _originalPos + new Vector3(Random.Range(hRange.x, hRange.y), Random.Range(vRange.x, vRange.y), 0);
		// onComplete calls StartFloat again, so the float loops until StopFloat destroys the
		// tweens.
		GoTweenConfig config = new GoTweenConfig().localPosition(newPos).onComplete(StartFloat).setEaseType(GoEaseType.QuadInOut);
		float dur = Random.Range(durationRange.x, durationRange.y);
		_float = Go.to(transform, dur, config);

		Vector3 newScale = _orginalScale + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f), 0);
		// Integer Random.Range excludes its upper bound, giving 2 to 4 passes. Each pass lasts dur
		// / iter, so dur 1.2 with iter 3 gives 0.4 s, and the squash spans the whole move.
		int iter = Random.Range(2, 5);
		config = new GoTweenConfig().scale(newScale).setIterations(iter, GoLoopType.PingPong);
		_scale = Go.to(_tSprtPickup, dur / iter, config);
	}

	void StopFloat()
	{
		if (_float != null)
			_float.destroy();
		if (_scale != null)
			_scale.destroy();
	}
}
