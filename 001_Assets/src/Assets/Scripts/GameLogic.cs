/*
 * Runs the game flow as a state machine over GameLogicModel: Start registers every phase state
 * with GLNoneState as the first, Update ticks the active one, and each EventManager game event
 * forces a switch to its matching phase, such as pause to paused and resume to playing.
 */
using UnityEngine;
using Prime31.StateKit;

[RequireComponent( typeof( GameLogicModel ) )]
public class GameLogic : MonoBehaviour
{
	SKStateMachine<GameLogicModel> _machine;


	public GameLogic()
	{}

	
	/// <summary>
	/// Handlers are subscribed here but the machine is only built in Start, so each handler relies
	/// on Start having already run.
	/// </summary>
	void OnEnable()
	{
		EventManager.onMainMenu += OnMainMenu;
		EventManager.onStartGame += OnStartGame;
		EventManager.onPauseGame += OnPauseGame;
		EventManager.onResumeGame += OnResumeGame;
		EventManager.onIntroStart += OnIntroStart;
		EventManager.onGameResult += OnGameResult;
	}


	void OnDisable()
	{
		EventManager.onMainMenu -= OnMainMenu;
		EventManager.onStartGame -= OnStartGame;
		EventManager.onPauseGame -= OnPauseGame;
		EventManager.onResumeGame -= OnResumeGame;
		EventManager.onIntroStart -= OnIntroStart;
		EventManager.onGameResult -= OnGameResult;
	}


	void OnMainMenu()
	{
		_machine.changeState<GLMainMenuState>();
	}


	void OnPauseGame()
	{
		_machine.changeState<GLPausedState>();
	}


	void OnResumeGame()
	{
		_machine.changeState<GLPlayingState>();
	}


	void OnStartGame()
	{
		_machine.changeState<GLReadyState>();
	}


	void OnIntroStart()
	{
		_machine.changeState<GLIntroState>();
	}


	void OnGameResult()
	{
		_machine.changeState<GLResultState>();
	}


	void Start()
	{
		_machine = new SKStateMachine<GameLogicModel>( GetComponent<GameLogicModel>(), new GLNoneState() );
		_machine.addState( new GLMainMenuState() );
		_machine.addState( new GLReadyState() );
		_machine.addState( new GLGameOverState() );
		_machine.addState( new GLPlayingState() );
		_machine.addState( new GLPausedState() );
		_machine.addState( new GLIntroState() );
		_machine.addState( new GLResultState() );
	}


	/// <summary>
	/// Ticking in Update means logic states advance each frame before the camera's machine, which
	/// is ticked in LateUpdate.
	/// </summary>
	void Update()
	{
		_machine.update( Time.deltaTime );
	}

}
