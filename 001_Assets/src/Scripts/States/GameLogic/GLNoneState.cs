/*
 * Idle game-logic state that hides the start set and stops the growing plants on entry.
 */
using UnityEngine;
using Prime31.StateKit;

public class GLNoneState : SKState<GameLogicModel>
{
	public GLNoneState()
	{}


	public override void begin()
	{
		_context.startSet.SetActive(false);

		_context.SetGrowPlantsEnabled( false );
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{}
}
