/*
 * Caches the camera components and tuning values that the camera states read. It also moves the
 * vertical follow offset when the player lands or jumps. Setup must run before the other methods,
 * since they use the components it fetches. Setup leaves the follow camera disabled until a state
 * enables it.
 */
using UnityEngine;

[RequireComponent( typeof( SmoothFollowCamera ) )]
[RequireComponent( typeof( Frustum2D ) )]
public class GameCameraModel : Singleton<GameCameraModel>
{
	[HideInInspector] public SmoothFollowCamera smoothFollowCamera;
	[HideInInspector] public Frustum2D frustum;
	[HideInInspector] public PushSideCamera pushSideCamera;
	[HideInInspector] public PushUpCamera pushUpCamera;

	public float startHeight = -5f;
	public float gameSmoothTime = 0.3f;
	public float introSmoothTime = 0.01f;
	public float bottomMinDistance = 3f;


	protected GameCameraModel()
	{}


	public void Setup()
	{
		smoothFollowCamera = GetComponent<SmoothFollowCamera>();
		frustum = GetComponent<Frustum2D>();
		pushSideCamera = GetComponent<PushSideCamera>();
		pushUpCamera = GetComponent<PushUpCamera>();

		smoothFollowCamera.enabled = false;
	}


	/// <summary>
	/// The current bottom is the frustum's lower edge plus how far the follow target is ahead of
	/// the camera. With yMin -4, diff 1, distance 3 and height -1, the target is 1, so the offset
	/// becomes -1. With height 2 the target is -2 and nothing changes.
	/// </summary>
	public void OnPlayerLand( float height )
	{
		float currBottomValue = frustum.yMin + smoothFollowCamera.GetSmoothDiff().y;
		float targetBottomValue = currBottomValue + bottomMinDistance - height;

		if( targetBottomValue > 0f )
			smoothFollowCamera.followTargetOffset.y = -targetBottomValue;
	}


	public void OnPlayerJump()
	{
		smoothFollowCamera.followTargetOffset.y = 0f;
	}


	public void Shake( Vector2 direction, float scale = 1f, float duration = 0.5f )
	{
		smoothFollowCamera.Shake( direction, scale, duration );
	}
}
