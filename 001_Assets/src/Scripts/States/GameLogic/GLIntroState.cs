/*
 * While the intro runs, plant growth is enabled and a launch event moves the game into the playing
 * state.
 */
using UnityEngine;
using Prime31.StateKit;

public class GLIntroState : SKState<GameLogicModel>
{
	public GLIntroState()
	{}


	public override void begin()
	{
		EventManager.onLaunch += OnLaunch;

		_context.SetGrowPlantsEnabled( true );
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	void OnLaunch()
	{
		_machine.changeState<GLPlayingState>();
	}


	public override void end()
	{
		EventManager.onLaunch -= OnLaunch;
	}
}
