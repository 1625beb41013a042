/*
 * Drives the player's pull-to-launch behaviour through a state machine over PlayerJellyPullModel,
 * and relays visual and launch notifications through static events that any code can fire. Start
 * builds the machine in the disabled state and registers the other states. Update advances it each
 * frame, and enabling or disabling the component switches it to resting or disabled. A launch
 * fired through FireLaunchCharacter resets the model's shape on each live instance.
 */
using UnityEngine;
using System;
using Prime31.StateKit;


[RequireComponent( typeof( PlayerJellyPullModel ) )]
public class PlayerJellyPull : MonoBehaviour
{
	/// <summary>
	/// The empty default delegates let the Fire methods invoke these events with no subscribers and
	/// without a null check.
	/// </summary>
	public static event Action onVisualResting = delegate {};
	public static event Action onVisualPressed = delegate {};
	public static event Action onVisualInvalidShot = delegate {};
	public static event Action<Vector2> onVisualAiming = delegate {};
	public static event Action<Vector2> onLaunchCharacter = delegate {};

	SKStateMachine< PlayerJellyPullModel > _machine;
	PlayerJellyPullModel _playerJellyPullModel;


	public static void FireVisualResting()
	{
		onVisualResting();
	}


	public static void FireVisualPressed()
	{
		onVisualPressed();
	}


	public static void FireVisualInvalidShot()
	{
		onVisualInvalidShot();
	}


	public static void FireVisualAiming( Vector2 direction )
	{
		onVisualAiming( direction );
	}


	public static void FireLaunchCharacter( Vector2 launchVector )
	{
		onLaunchCharacter( launchVector );
	}


	void Awake()
	{
		// Subscribing to the static event means a launch fired from anywhere resets this
		// instance's shape; OnDestroy removes the handler so a destroyed object is not called.
		onLaunchCharacter += OnLaunchCharacter;
	}


	void OnEnable()
	{
		// OnEnable runs before Start on first activation, while the machine is still null, so this
		// switch is skipped then.
		if( _machine != null )
		{
			_machine.changeState<PlayerJellyPullRestingState>();
		}
	}


	void OnDisable()
	{
		if( _machine != null )
		{
			_machine.changeState< PlayerJellyPullDisabledState >();
		}
	}


	void OnDestroy()
	{
		onLaunchCharacter -= OnLaunchCharacter;
	}


	public void ResetShape()
	{
		_playerJellyPullModel.ResetShape();
	}


	void OnLaunchCharacter( Vector2 launchVector )
	{
		ResetShape();
	}


	void Start()
	{
		_playerJellyPullModel = GetComponent<PlayerJellyPullModel>();
		_machine = new SKStateMachine< PlayerJellyPullModel >( _playerJellyPullModel, new PlayerJellyPullDisabledState() );

		_machine.addState( new PlayerJellyPullDragRestingState() );
		_machine.addState( new PlayerJellyPullDragStretchState() );
		_machine.addState( new PlayerJellyPullFireReleaseState() );
		_machine.addState( new PlayerJellyPullRegularReleaseState() );
		_machine.addState( new PlayerJellyPullRestingState() );
	}


	void Update()
	{
		_machine.update( Time.deltaTime );
	}
}
