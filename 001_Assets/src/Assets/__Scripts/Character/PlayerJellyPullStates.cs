/*
 * These are the states of a StateKit machine over PlayerJellyPullModel that run the
 * pull-and-release gesture. A drag from Resting enters DragResting, and once the jelly visibly
 * stretches the machine moves to DragStretch; if the stretch stops, it goes back to DragResting.
 * Ending the drag in DragResting returns to Resting. Ending it in DragStretch goes to FireRelease
 * when the shot is valid and to RegularRelease otherwise. States add their event handlers in begin
 * and remove the same handlers in end, so only the current state reacts.
 */
using UnityEngine;
using Prime31.StateKit;


#region Disabled State

public class PlayerJellyPullDisabledState : SKState<PlayerJellyPullModel>
{
	public override void begin()
	{
		// Turns off input and stretching and clears the pull handler. This state subscribes to no
		// events, so it stays until the machine is changed from outside.
		_context.jellyStretch.enabled = false;
		_context.playerPanInput.enabled = false;
		_context.StopPullUpdate();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{}
}

#endregion


#region Drag Resting State

public class PlayerJellyPullDragRestingState : SKState<PlayerJellyPullModel>
{
	public override void begin()
	{
		// Sends a zero aim so that any aiming visual left from an earlier stretch is cleared while
		// dragging without a visible stretch.
		PlayerJellyPull.FireVisualAiming( Vector2.zero );

		_context.jellyStretch.enabled = true;
		_context.StartPullUpdate();

		// start observing events
		_context.jellyStretch.onStartVisualStretch += OnStartVisualStretch;
		_context.playerPanInput.onStopDragging += OnStopDragging;
	}


	void OnStopDragging()
	{
		_machine.changeState< PlayerJellyPullRestingState >();
	}


	void OnStartVisualStretch()
	{
		_machine.changeState< PlayerJellyPullDragStretchState >();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		_context.StopPullUpdate();

		// stop observing events
		_context.jellyStretch.onStartVisualStretch -= OnStartVisualStretch;
		_context.playerPanInput.onStopDragging -= OnStopDragging;
	}
}

#endregion


#region Drag Stretch State

public class PlayerJellyPullDragStretchState : SKState<PlayerJellyPullModel>
{
	public override void begin()
	{
		// start observing events
		_context.jellyStretch.onStopVisualStretch += OnStopVisualStretch;
		_context.playerPanInput.onStopDragging += OnStopDragging;
		// PrepareAiming marks the shot valid before the pull update starts, so the first blocked
		// frame fires the invalid-shot visual.
		_context.PrepareAiming();
		_context.StartPullUpdate();
		_context.StartStretchSound();
	}


	void OnStopDragging()
	{
		// isShotValid holds the result of the last UpdatePull frame before the drag ended.
		if( _context.isShotValid )
		{
			_machine.changeState< PlayerJellyPullFireReleaseState >();
		}
		else
		{
			_machine.changeState< PlayerJellyPullRegularReleaseState >();
		}
	}


	void OnStopVisualStretch()
	{
		_machine.changeState< PlayerJellyPullDragRestingState >();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		// stop observing events
		_context.jellyStretch.onStopVisualStretch -= OnStopVisualStretch;
		_context.playerPanInput.onStopDragging -= OnStopDragging;
		_context.StopStretchSound();
		_context.StopPullUpdate();
	}
}

#endregion


#region Fire Release State

public class PlayerJellyPullFireReleaseState : SKState<PlayerJellyPullModel>
{
	public override void begin()
	{
		// Input is turned off, and no handler here changes state, so the machine stays in this
		// state until it is changed elsewhere.
		_context.playerPanInput.enabled = false;

		// observe events
		_context.jellyStretch.onStopVisualStretch += OnStopVisualStretch;

		_context.jellyStretch.Release( isFire: true );
	}


	void OnStopVisualStretch()
	{
		// The launch waits until the release animation ends, then uses the launchVector stored by
		// the last UpdatePull.
		SoundKit.instance.playSound( _context.acJellyRelease );

		PlayerJellyPull.FireLaunchCharacter( _context.launchVector );
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		// stop observing events
		_context.jellyStretch.onStopVisualStretch -= OnStopVisualStretch;
	}
}

#endregion


#region Regular Release State

public class PlayerJellyPullRegularReleaseState : SKState<PlayerJellyPullModel>
{
	public override void begin()
	{
		// observe events
		_context.jellyStretch.onStopVisualStretch += OnStopVisualStretch;
		_context.playerPanInput.onStartDragging += OnStartDragging;

		_context.jellyStretch.Release( isFire: false );
	}


	/// <summary>
	/// A new drag during the snap-back goes straight to DragResting, so it skips the jelly-pressed
	/// event and the press sound that Resting fires.
	/// </summary>
	void OnStartDragging()
	{
		PlayerJellyPull.FireVisualPressed();
		_machine.changeState< PlayerJellyPullDragRestingState >();
	}


	void OnStopVisualStretch()
	{
		_machine.changeState< PlayerJellyPullRestingState >();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		// stop observing events
		_context.jellyStretch.onStopVisualStretch -= OnStopVisualStretch;
		_context.playerPanInput.onStartDragging -= OnStartDragging;
	}
}

#endregion


#region Resting State

public class PlayerJellyPullRestingState : SKState<PlayerJellyPullModel>
{
	public override void begin()
	{
		// Stretching stays off until a drag starts, and DragResting.begin turns it back on.
		_context.jellyStretch.enabled = false;
		_context.playerPanInput.enabled = true;

		// start observing events
		_context.playerPanInput.onStartDragging += OnStartDragging;

		PlayerJellyPull.FireVisualResting();
	}


	void OnStartDragging()
	{
		EventManager.FireJellyPressed();
		PlayerJellyPull.FireVisualPressed();
		_context.PlayPressSound();
		_machine.changeState< PlayerJellyPullDragRestingState >();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		// stop observing events
		_context.playerPanInput.onStartDragging -= OnStartDragging;
	}
}

#endregion
