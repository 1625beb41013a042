/*
 * Parks a recycled pickup. Entering switches off its trigger, float motion and below-screen
 * recycling, and the state does nothing further.
 */
using Prime31.StateKit;
using UnityEngine;

public class PickupRecycledState : SKState<PickupModel> 
{
	public override void begin()
	{
		// cast out the colliders
		_context.trigger.enabled = false;
		_context.pickupMove.enabled = false;
		_context.recycleBelowFrustum.enabled = false;
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{}

}
