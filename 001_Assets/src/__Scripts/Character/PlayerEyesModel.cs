/*
 * Owns the eye and pupil sprite renderers found under eyesParent, along with the operations the
 * eye states call on them: swapping the eye sprite, moving the pupils, blinking and a shake tween.
 * Awake looks up the renderers by child name and records each pupil's starting local position,
 * which SetPupilDirection uses as its base.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerEyesModel : MonoBehaviour
{
	public Transform eyesParent;

	// sprites
	public Sprite sprtResting;
	public Sprite sprtHuh;
	public Sprite sprtOpen;
	public Sprite sprtClosed;

	// sprite references
	[HideInInspector] public SpriteRenderer sprtEyes;
	[HideInInspector] public SpriteRenderer sprtPupilLeft;
	[HideInInspector] public SpriteRenderer sprtPupilRight;

	// private
	Vector3 _pupilOffsetLeft;
	Vector3 _pupilOffsetRight;

	GoTween _shakeEyes;


	void Awake()
	{
		sprtEyes = eyesParent.FindChild( "sprtEyes" ).GetComponentInChildren<SpriteRenderer>();
		sprtPupilLeft = eyesParent.FindChild( "sprtPupilLeft" ).GetComponentInChildren<SpriteRenderer>();
		sprtPupilRight = eyesParent.FindChild( "sprtPupilRight" ).GetComponentInChildren<SpriteRenderer>();

		// The rest positions are captured once, so repeated SetPupilDirection calls offset from
		// the same pose instead of adding up.
		_pupilOffsetLeft = sprtPupilLeft.transform.localPosition; 
		_pupilOffsetRight = sprtPupilRight.transform.localPosition;

		// An endless position shake (iterations -1) is built once and rewound so it stays idle;
		// StartShaking plays it and StopShaking rewinds it.
		_shakeEyes = new GoTween( sprtEyes.transform, 20, new GoTweenConfig().shake( new Vector3( 0.02f, 0.04f, 0 ), GoShakeType.Position ).setIterations( -1 ) );
		_shakeEyes.rewind();
		Go.addTween( _shakeEyes );
	}


	void OnEnable()
	{}


	void OnDisable()
	{
		// Blink starts the coroutine by its name, which lets it be stopped by the same name here.
		StopCoroutine( "BlinkCR" );
	}

	#region Public

	public void Blink()
	{
		StartCoroutine( "BlinkCR" );
	}


	public void SetEyeVisual( EyeVisual eyeVisual )
	{
		switch( eyeVisual )
		{
			case EyeVisual.Open:
				sprtEyes.sprite = sprtOpen;
				break;

			case EyeVisual.Huh:
				sprtEyes.sprite = sprtHuh;
				break;

			case EyeVisual.Resting:
				sprtEyes.sprite = sprtResting;
				break;

			case EyeVisual.Closed:
				sprtEyes.sprite = sprtClosed;
				break;
		}
	}


	public void SetPupilDirection( Vector2 lookDirection )
	{
		// The pupils move 0.1 units per unit of direction. For example, (-0.5, 0) shifts both
		// pupils 0.05 left of their rest position.
		sprtPupilLeft.transform.localPosition = _pupilOffsetLeft + (Vector3)lookDirection * 0.1f;
		sprtPupilRight.transform.localPosition = _pupilOffsetRight + (Vector3)lookDirection * 0.1f;
	}


	public void StartShaking()
	{
		_shakeEyes.play();
	}


	public void StopShaking()
	{
		_shakeEyes.rewind();
	}

	#endregion


	IEnumerator BlinkCR()
	{
		SetEyeVisual( EyeVisual.Closed );
		yield return new WaitForSeconds(16f/100f);
		SetEyeVisual( EyeVisual.Open );
	}
}
