/*
 * Holds the camera still at its start height, centred at x zero, until the intro starts, then
 * switches to the intro state.
 */
using UnityEngine;
using Prime31.StateKit;

public class GameCameraReadyState : SKState<GameCameraModel>
{
	public GameCameraReadyState()
	{}


	public override void begin()
	{
		_context.smoothFollowCamera.enabled = false;

		_context.transform.SetY( _context.startHeight );
		_context.transform.SetX( 0f );

		_context.frustum.UpdateFrustum2D();

		EventManager.onIntroStart += OnIntroStart;
	}


	void OnIntroStart()
	{
		_machine.changeState<GameCameraIntroState>();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		// Pairs with the subscription in begin, so re-entering this state leaves only one handler
		// attached.
		EventManager.onIntroStart -= OnIntroStart;
	}
}
