/*
 * On entry it opens the eyes and shows centred pupils; on exit it hides the pupils so the next
 * state can decide whether to show them.
 */
using UnityEngine;
using Prime31.StateKit;


public class PlayerEyesJumpingState : SKState<PlayerEyesModel>
{
	public override void begin()
	{
		_context.SetEyeVisual( EyeVisual.Open );
		_context.sprtPupilLeft.enabled = true;
		_context.sprtPupilRight.enabled = true;
		_context.SetPupilDirection( Vector2.zero );
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		_context.sprtPupilLeft.enabled = false;
		_context.sprtPupilRight.enabled = false;
	}
}
