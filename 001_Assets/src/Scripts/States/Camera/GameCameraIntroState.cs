/*
 * Camera state for the intro. It follows with the intro smooth time and refreshes the frustum on
 * each camera move. On the second player jump it switches to the following state. The jump count
 * restarts at zero on each begin.
 */
using UnityEngine;
using Prime31.StateKit;

public class GameCameraIntroState : SKState<GameCameraModel>
{
	int _nJumps;


	public GameCameraIntroState()
	{}


	public override void begin()
	{
		_nJumps = 0;
		
		_context.smoothFollowCamera.Reset();
		_context.smoothFollowCamera.enabled = true;
		_context.smoothFollowCamera.smoothTime = _context.introSmoothTime;

		_context.smoothFollowCamera.onMove += OnCameraMove;

		EventManager.onPlayerJump += OnPlayerJump;
	}


	void OnPlayerJump()
	{
		_nJumps++;
		if( _nJumps >= 2 )
			_machine.changeState<GameCameraFollowingState>();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	void OnCameraMove()
	{
		_context.frustum.UpdateFrustum2D();
		EventManager.FireCameraMove( _context.frustum );
	}


	public override void end()
	{
		// The follow camera is left enabled here; the following state enables it again.
		_context.smoothFollowCamera.onMove -= OnCameraMove;
		EventManager.onPlayerJump -= OnPlayerJump;
	}
}
