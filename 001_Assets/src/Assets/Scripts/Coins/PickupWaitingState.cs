/*
 * Returns a pickup to its idle, collectable form: trigger, floating motion and below-screen
 * recycling on, highlight off, and sprite alpha back to fully opaque.
 */
using Prime31.StateKit;
using UnityEngine;

public class PickupWaitingState : SKState<PickupModel> 
{
	public override void begin()
	{
		// cast out the colliders
		_context.trigger.enabled = true;
		_context.pickupMove.enabled = true;
		_context.recycleBelowFrustum.enabled = true;
		_context.SetHighlighted(false);
		_context.recursiveSpriteColor.alpha = 1f;
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{}

}
