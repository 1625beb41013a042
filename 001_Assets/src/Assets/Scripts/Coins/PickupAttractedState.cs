/*
 * Pulls a pickup toward the player. Entering keeps its trigger on but stops its floating and
 * below-screen recycling, and each update moves it a growing fraction of the remaining distance.
 */
using Prime31.StateKit;
using UnityEngine;

public class PickupAttractedState : SKState<PickupModel> 
{
	const float duration = 1f;
	float		_lerpValue;

	public override void begin()
	{
		_lerpValue = 0f;

		// cast out the colliders
		_context.trigger.enabled = true;
		_context.pickupMove.enabled = false;
		_context.recycleBelowFrustum.enabled = false;
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{
		// _lerpValue reaches 1 after one second, and Vector3.Lerp clamps there, so the pickup then
		// sits exactly on the player. At 60 fps the first frame closes about 1.7% of the gap.
		_lerpValue += deltaTime / duration;
		_context.transform.position = Vector3.Lerp(_context.transform.position, Player.inst.transform.position, _lerpValue);
	}


	public override void end()
	{}

}
