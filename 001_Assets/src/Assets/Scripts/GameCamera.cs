/*
 * Runs the camera as a state machine over its GameCameraModel, starting in the ready state; the
 * main-menu event switches it to following, game cleanup returns it to ready, and LateUpdate ticks
 * it each frame.
 */
using UnityEngine;
using Prime31.StateKit;

[RequireComponent( typeof( GameCameraModel ) )]
public class GameCamera : MonoBehaviour
{
	SKStateMachine<GameCameraModel> _machine;


	public GameCamera()
	{}


	void Awake()
	{
		var context = GetComponent<GameCameraModel>();
		context.Setup();

		_machine = new SKStateMachine<GameCameraModel>( context, new GameCameraReadyState() );
		_machine.addState( new GameCameraIntroState() );
		_machine.addState( new GameCameraFollowingState() );

		// Unlike the cleanup handler, this stays subscribed until OnDestroy, so main-menu changes
		// still reach the machine while the component is disabled.
		EventManager.onMainMenu += OnMainMenu;
	}


	void OnDestroy()
	{
		EventManager.onMainMenu -= OnMainMenu;
	}


	void OnMainMenu()
	{
		_machine.changeState<GameCameraFollowingState>();
	}


	void OnEnable()
	{
		EventManager.onGameCleanup += OnGameCleanup;
	}


	void OnDisable()
	{
		EventManager.onGameCleanup -= OnGameCleanup;
	}


	void OnGameCleanup()
	{
		_machine.changeState<GameCameraReadyState>();
	}


	void LateUpdate()
	{
		_machine.update( Time.deltaTime );
	}
}
