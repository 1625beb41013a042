/*
 * Moves the camera toward a follow target plus an offset, using SmoothDamp in a LateUpdateManager
 * handler. It adds a shake offset taken from a separate helper transform and raises onMove when
 * the position changes. If no follow target is assigned, one is created the first time it is read.
 * JumpToPosition skips damping: it steps the target upward frame by frame and places the camera
 * directly.
 */
using System;
using System.Collections;
using UnityEngine;

public class SmoothFollowCamera : MonoBehaviour
{
	public int lateUpdateOrder = 99;
	[HideInInspector] public float smoothTime = 0.3f;

	public Vector2 followTargetOffset;
	Transform _followTarget;
	Transform _shakeHelper;
	Action _onJumpComplete;
	Vector3 _dampVelocity;


	public Transform followTarget
	{
		get
		{
			LazyCreateFollowTarget();
			return _followTarget;
		}
		set
		{
			_followTarget = value;
		}
	}

	public Transform shakeHelper
	{
		get { return _shakeHelper; }
		set { _shakeHelper = value; }
	}

	public event Action onMove = delegate{};



	void Awake()
	{
		Singleton<LateUpdateManager>.inst.RegisterHandler( lateUpdateOrder, OnLateUpdate );

		// The shake is tweened on this separate object, and its position is added to the camera as
		// an offset.
		_shakeHelper = new GameObject( "ShakeHelper" ).transform;
		_shakeHelper.transform.position = Vector3.zero;
	}


	void OnEnable()
	{
		_shakeHelper.transform.position = Vector3.zero;
	}


	void OnDisable()
	{}


	void OnLateUpdate()
	{
		// The handler stays registered while the component is disabled, so this check is what
		// makes enabled control following.
		if( !enabled )
			return;

		var newPosition = Vector3.SmoothDamp( transform.position, followTarget.position + (Vector3)followTargetOffset, ref _dampVelocity, smoothTime );

		if( newPosition != transform.position )
		{
			// The shake offset is added after damping, so it is also part of the position that the
			// next frame damps from.
			transform.position = newPosition + _shakeHelper.transform.position;
			onMove();
		}
	}


	/// <summary>
	/// Puts the target at the camera and clears the offset and velocity, so following restarts from
	/// rest without a jump.
	/// </summary>
	public void Reset()
	{
		followTarget.position = transform.position;
		followTargetOffset = Vector3.zero;
		_dampVelocity = Vector3.zero;
	}


	public Vector2 GetSmoothDiff()
	{
		return followTarget.position - transform.position;
	}


	void LazyCreateFollowTarget()
	{
		if( _followTarget == null )
		{
			_followTarget = new GameObject( "followTarget" ).transform;
			_followTarget.SetZ( transform.position.z );
		}
	}


	public void Shake( Vector2 direction, float scale, float duration )
	{
		Go.to( _shakeHelper, duration, new GoTweenConfig().shake( (Vector3)( direction * scale ), GoShakeType.Position, 1 ) );
	}


	public void JumpToPosition( Vector3 endPosTarget, Action onComplete )
	{
		_onJumpComplete = onComplete;
		StartCoroutine( "JumpToPositionCR", endPosTarget );
	}


	IEnumerator JumpToPositionCR( Vector3 endPosTarget )
	{
		var stepSize = 60f;
		var yVal = followTarget.position.y;
		// The target rises at most 60 units per frame and is clamped to the end. From 0 to 130
		// this takes three frames (60, 120, 130). A target already at or above the end gives the
		// callback at once.
		while( yVal < endPosTarget.y - 0.01f )
		{
			yVal = Mathf.Min( yVal + stepSize, endPosTarget.y );
			SetForcedHeight( yVal );

			yield return null;
		}

		_onJumpComplete();
	}


	void SetForcedHeight( float targetHeight )
	{
		// Forces x to 0 and bypasses damping.
		followTarget.position = new Vector3( 0, targetHeight, followTarget.position.z );
		transform.position = followTarget.position + (Vector3)followTargetOffset + _shakeHelper.transform.position;
		onMove();		
	}

}
