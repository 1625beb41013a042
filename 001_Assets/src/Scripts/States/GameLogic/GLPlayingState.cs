/*
 * State for active play. It enables plant colliders while it runs and changes to the game-over
 * state when the game-over event fires. End unsubscribes and disables the colliders.
 */
using UnityEngine;
using Prime31.StateKit;

public class GLPlayingState : SKState<GameLogicModel>
{
	public GLPlayingState()
	{}


	public override void begin()
	{
		EventManager.onGameOver += OnGameOver;

		_context.SetGrowPlantsCollidersEnabled( true );
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		EventManager.onGameOver -= OnGameOver;

		_context.SetGrowPlantsCollidersEnabled( false );
	}


	void OnGameOver( KillType killType )
	{
		_machine.changeState<GLGameOverState>();
	}
}
