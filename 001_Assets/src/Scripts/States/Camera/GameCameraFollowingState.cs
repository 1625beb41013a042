/*
 * Camera state for normal play. Begin resets and enables the follow camera with the game smooth
 * time and routes player land and jump events to the model. End removes every subscription and
 * disables the camera.
 */
using UnityEngine;
using Prime31.StateKit;

public class GameCameraFollowingState : SKState<GameCameraModel>
{
	public GameCameraFollowingState()
	{}


	public override void begin()
	{
		EventManager.onPlayerLand += OnPlayerLand;
		EventManager.onPlayerJump += OnPlayerJump;

		_context.smoothFollowCamera.Reset();
		_context.smoothFollowCamera.smoothTime = _context.gameSmoothTime;
		_context.smoothFollowCamera.enabled = true;
		_context.smoothFollowCamera.onMove += OnCameraMove;
	}


	void OnPlayerJump()
	{
		_context.OnPlayerJump();
	}


	void OnPlayerLand( Collision2D coll )
	{
		// Reads the height from the first contact's otherCollider, so the collision needs at least
		// one contact.
		float playerHeight = coll.contacts[0].otherCollider.transform.position.y;
		_context.OnPlayerLand( playerHeight );
	}


	void OnCameraMove()
	{
		// The frustum is refreshed before the event fires, so listeners read the new bounds.
		_context.frustum.UpdateFrustum2D();
		EventManager.FireCameraMove( _context.frustum );
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		EventManager.onPlayerLand -= OnPlayerLand;
		EventManager.onPlayerJump -= OnPlayerJump;
		_context.smoothFollowCamera.onMove -= OnCameraMove;
		_context.smoothFollowCamera.enabled = false;
	}
}
