/*
 * Game-logic state for game over; all of its hooks do nothing.
 */
using UnityEngine;
using Prime31.StateKit;

public class GLGameOverState : SKState<GameLogicModel>
{
	public GLGameOverState()
	{}


	public override void begin()
	{}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{}
}
