/*
 * Hides the eye and both pupil sprites on entry; on exit it shows only the eye sprite and leaves
 * the pupils to the next state.
 */
using UnityEngine;
using Prime31.StateKit;


public class PlayerEyesHiddenState : SKState<PlayerEyesModel>
{
	public override void begin()
	{
		_context.sprtEyes.enabled = false;
		_context.sprtPupilLeft.enabled = false;
		_context.sprtPupilRight.enabled = false;
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		_context.sprtEyes.enabled = true;
	}
}
