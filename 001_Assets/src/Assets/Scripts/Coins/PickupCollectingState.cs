/*
 * Handles a pickup being collected. Entering switches off its trigger and motion, notifies the
 * model and starts the collect animation; when that animation reports completion, the reward is
 * credited and the pickup is recycled.
 */
using Prime31.StateKit;
using UnityEngine;

public class PickupCollectingState : SKState<PickupModel> 
{
	public override void begin()
	{
		// cast out the colliders
		_context.trigger.enabled = false;
		_context.pickupMove.enabled = false;
		_context.recycleBelowFrustum.enabled = false;

		_context.PickupCollected();
		// Subscribing before AnimateCollected means a completion raised during that call still
		// arrives. end removes the handler, so re-entering the state doesn't add a second one.
		_context.onCollectComplete += OnCollectComplete;
		_context.AnimateCollected();
	}

	void OnCollectComplete()
	{
		// Gummy types add 1, 2 or 5 to the saved gummy count, and XP types add 1, 2 or 5 to this
		// session's XP. Any other type credits nothing but is still recycled.
		switch (_context.pickupType)
		{
			case PickupType.GummyOne:
				SaveManager.inst.gummy += 1;
				break;
			case PickupType.GummyTwo:
				SaveManager.inst.gummy += 2;
				break;
			case PickupType.GummyFive:
				SaveManager.inst.gummy += 5;
				break;
			case PickupType.XpA:
				SessionData.inst.xpCollected += 1;
				break;
			case PickupType.XpB:
				SessionData.inst.xpCollected += 2;
				break;
			case PickupType.XpC:
				SessionData.inst.xpCollected += 5;
				break;
		}

		_context.recyclable.Recycle();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{	
		_context.onCollectComplete -= OnCollectComplete;
		_context.SetLayerDefault();
	}

}
