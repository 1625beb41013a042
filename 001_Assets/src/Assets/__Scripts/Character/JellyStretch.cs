/*
 * Stretches the player's jelly ring toward a drag point and springs it back on release.
 * UpdateStretch sets the stretch from the drag and raises an event when the drag becomes valid or
 * stops being valid. Release starts a linear shrink, which LateUpdate plays out over releaseTime,
 * or fireReleaseTime when firing, before raising onStopVisualStretch.
 */
using UnityEngine;
using System;


public class JellyStretch : MonoBehaviour
{
	public float releaseTime = 0.15f;
	public float fireReleaseTime = 0.05f;

	public event Action onStartVisualStretch = delegate {};
	public event Action onStopVisualStretch = delegate {};

	PlayerJellySprite _playerJellySprite;
	PlayerPanInput _playerPanInput;
	Vector2 _stretch;
	Vector2 _releaseStretch;
	float _releaseDuration;
	float _releaseTimer;
	bool _isReleasing;
	bool _isVisualStretch;


	public bool isVisualStretch
	{
		get
		{
			return _isVisualStretch;
		}
	}


	void Awake()
	{
		_playerJellySprite = GetComponent<PlayerJellySprite>();
		_playerPanInput = GetComponent<PlayerPanInput>();
	}


	/// <summary>
	/// Drops any pending release, so re-enabling the component does not resume an old spring-back.
	/// </summary>
	void OnDisable()
	{
		_isReleasing = false;
		_isVisualStretch = false;
	}


	void LateUpdate()
	{
		if( !_isReleasing )
			return;

		_releaseTimer += Time.deltaTime;

		if( _releaseTimer < _releaseDuration )
		{
			// The shrink is linear: with releaseTime 0.15, after 0.05 s the shape is two thirds of
			// the stretch at release.
			_stretch = _releaseStretch * ( 1f - _releaseTimer / _releaseDuration );
			ApplyShape();
		}
		else
		{
			_isReleasing = false;
			_stretch = Vector2.zero;
			ApplyShape();
			onStopVisualStretch();
		}
	}


	public void UpdateStretch( Vector2 dragEnd )
	{
		_isReleasing = false;
		_stretch = dragEnd - (Vector2)transform.position;
		ApplyShape();

		bool isVisible = _playerPanInput.isMagnitudeValid;

		if( isVisible != _isVisualStretch )
		{
			_isVisualStretch = isVisible;

			if( isVisible )
			{
				onStartVisualStretch();
			}
			else
			{
				onStopVisualStretch();
			}
		}
	}


	public void Release( bool isFire )
	{
		// Clears the flag without raising an event; onStopVisualStretch is raised only when the
		// release finishes in LateUpdate.
		_isVisualStretch = false;
		_releaseStretch = _stretch;
		_releaseDuration = isFire ? fireReleaseTime : releaseTime;
		_releaseTimer = 0f;
		_isReleasing = true;
	}


	public void ResetShape()
	{
		_isReleasing = false;
		_stretch = Vector2.zero;
		ApplyShape();

		JellySprite jellySprite = _playerJellySprite.jellySprite;

		for( int i = 0; i < jellySprite.ReferencePoints.Count; i++ )
		{
			jellySprite.ReferencePoints[i].Body2D.velocity = Vector2.zero;
		}
	}


	public void SetRefPointCollidersEnabled( bool isEnabled )
	{
		JellySprite jellySprite = _playerJellySprite.jellySprite;

		for( int i = 0; i < jellySprite.ReferencePoints.Count; i++ )
		{
			jellySprite.ReferencePoints[i].GameObject.GetComponent<Collider2D>().enabled = isEnabled;
		}
	}


	// the points on the drag side of the ring move toward the drag point, the far side stays
	void ApplyShape()
	{
		JellySprite jellySprite = _playerJellySprite.jellySprite;
		Vector2 direction = _stretch.normalized;

		for( int i = 0; i < jellySprite.ReferencePoints.Count; i++ )
		{
			Vector3 offset = jellySprite.ReferencePoints[i].InitialOffset;
			// The weight is the cosine between a point's rest direction and the stretch, cut at
			// zero. A point straight along the drag moves by the full stretch, while points at 90
			// degrees or behind stay at rest.
			float weight = Mathf.Max( 0f, Vector2.Dot( ( (Vector2)offset ).normalized, direction ) );

			jellySprite.ReferencePoints[i].GameObject.transform.position = transform.position + offset + (Vector3)( _stretch * weight );
		}
	}
}
