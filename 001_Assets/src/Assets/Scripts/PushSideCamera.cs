/*
 * Keeps the follow target centred horizontally until the tracked transform is more than pushLimit
 * from x = 0. Past that point it moves the target by the excess. It runs as a LateUpdateManager
 * handler, ordered by lateUpdateOrder.
 */
using UnityEngine;

[RequireComponent( typeof( Frustum2D ) )]
public class PushSideCamera : MonoBehaviour
{
	public int lateUpdateOrder;
	public Transform target;
	public float pushLimit = 2f;


	public PushSideCamera()
	{}


	void Awake()
	{
		Singleton<LateUpdateManager>.inst.RegisterHandler( lateUpdateOrder, OnLateUpdate );
	}
	

	void OnEnable()
	{}


	void OnDisable()
	{}


	void OnLateUpdate()
	{
		// The handler stays registered while the component is disabled, so this check is what
		// disabling relies on.
		if( !enabled )
			return;

		if( Mathf.Abs( target.position.x ) > pushLimit )
		{
			// With pushLimit 2, x = 3.5 gives 1.5 and x = -3.5 gives -1.5.
			var newX = target.position.x - Mathf.Sign( target.position.x ) * pushLimit;
			Singleton<GameCameraModel>.inst.smoothFollowCamera.followTarget.SetX( newX );
		}
		else
		{
			Singleton<GameCameraModel>.inst.smoothFollowCamera.followTarget.SetX( 0f );
		}
	}
}
