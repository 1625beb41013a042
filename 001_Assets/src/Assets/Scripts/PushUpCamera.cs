/*
 * Raises the follow target whenever the tracked transform climbs above a viewport height set by
 * pushLimit. It runs as a LateUpdateManager handler.
 */
using UnityEngine;

[RequireComponent( typeof( Frustum2D ) )]
public class PushUpCamera : MonoBehaviour
{
	public int lateUpdateOrder;
	public Transform target;
	float _follwDist;

	public float gamePushLimit = .5f;
	float _pushLimit;
	public float pushLimit
	{
		get { return _pushLimit; }
		// Setting the limit recomputes the world follow distance, which reads the camera on this
		// object.
		set
		{
			_pushLimit = value;
			UpdateFollowDist();
		}
	}


	public PushUpCamera()
	{}


	void Awake()
	{
		pushLimit = gamePushLimit;
		Singleton<LateUpdateManager>.inst.RegisterHandler( lateUpdateOrder, OnLateUpdate );
	}
	

	void OnEnable()
	{}


	void OnDisable()
	{}


	void UpdateFollowDist()
	{
		// Gives the world distance from the viewport's vertical middle to viewport height
		// _pushLimit. At 0.5 the distance is zero.
		_follwDist = camera.ViewportToWorldPoint( new Vector3( 0, _pushLimit, 0 ) ).y - camera.ViewportToWorldPoint( new Vector3( 0, 0.5f, 0 ) ).y;
	}


	void OnLateUpdate()
	{
		if( !enabled )
			return;

		var targetY = target.position.y - _follwDist;
		// This handler only raises the target and never lowers it.
		if( targetY > Singleton<GameCameraModel>.inst.smoothFollowCamera.followTarget.position.y )
			Singleton<GameCameraModel>.inst.smoothFollowCamera.followTarget.SetY( targetY );
	}
}
