/*
 * Drives the player singleton through a StateKit state machine over PlayerModel. Game events
 * subscribed in Awake switch states: hidden on cleanup, the ready intro on start and dying on game
 * over. Powerup pickup events are passed on to the model. The machine is built in Start with
 * PlayerHiddenState first and advances every Update. Public methods let other code ask whether a
 * powerup is active or the player is resting, or force a launch or the no-collision state.
 */
using UnityEngine;
using Prime31.StateKit;

[RequireComponent(typeof(PlayerModel))]
public class Player : Singleton<Player>
{
	public Vector2	animationStart = new Vector2(-0.7f, -10);
	public Vector2	animationEnd = new Vector2(-0.7f, 0);
	public Vector2	launchVector = new Vector2(0.1f, 0.9f);

	SKStateMachine<PlayerModel>	_machine;
	PlayerModel					_playerModel;

	public bool IsPowerupActive(UpgradeType powerupType)
	{
		switch(powerupType)
		{
			case UpgradeType.Magnet:
					return _playerModel.powerupMagnet.enabled;
			case UpgradeType.Shield:
					return _playerModel.powerupShield.enabled;
			case UpgradeType.JellyWall:
					return _playerModel.powerupJellyWall.enabled;
			case UpgradeType.Sticky:
					return _playerModel.powerupSticky.enabled;
			case UpgradeType.Super:
					return _playerModel.powerupSuper.enabled;
		}

		// Types other than the five handled above report inactive.
		return false;
	}

	public bool IsResting()
	{
		// Compares the state's type name as a string, so renaming PlayerRestingState or moving it
		// into a namespace would make this always return false.
		return _machine.currentState.GetType().ToString() == "PlayerRestingState";

	}

	void Awake()
	{
		EventManager.onGameCleanup += OnGameCleanup;
		EventManager.onStartGame += OnStartGame;
		EventManager.onGameOver += OnGameOver;
		EventManager.onPowerupPickup += OnPowerupPickup;
	}

	void OnStartGame()
	{
		PrepareIntro(animationStart, animationEnd, launchVector);
	}

	void OnGameCleanup()
	{
		// Cleanup may arrive before Start has created the machine, hence the null check.
		if (_machine != null)
			_machine.changeState<PlayerHiddenState>();
	}
	
	void OnGameOver(KillType killType)
	{
		_machine.changeState<PlayerDyingState>();
	}

	void Start()
	{
		_playerModel = GetComponent<PlayerModel>();
		_machine = new SKStateMachine<PlayerModel>(_playerModel, new PlayerHiddenState());
		_machine.addState(new PlayerReadyState());
		_machine.addState(new PlayerAirState());
		_machine.addState(new PlayerRestingState());
		_machine.addState(new PlayerDyingState());
		_machine.addState(new PlayerAnimateState());
		_machine.addState(new PlayerJumpTransition());
		_machine.addState(new PlayerNoCollisionState());
	}

	void Update()
	{
		_machine.update(Time.deltaTime);
	}

	public void PrepareIntro(Vector2 from, Vector2 to, Vector2 velocity)
	{
		// PlayerAnimation reads its destination in OnEnable, so the destination must be set before
		// that component is enabled.
		_playerModel.playerAnimation.SetAnimationData(to);
		_playerModel.animationStartPos = from;
		_playerModel.nextLaunchVector = velocity;
		_machine.changeState<PlayerReadyState>();
	}


	public void StartPlayerNoCollision()
	{
		_machine.changeState<PlayerNoCollisionState>();
	}


	public void ExplicitLaunch(Vector2 launchVector)
	{
		// The vector is stored before the state change so the jump transition has it when it runs.
		_playerModel.nextLaunchVector = launchVector;
		_machine.changeState<PlayerJumpTransition>();
	}

	void OnPowerupPickup(Vector2 pos, UpgradeType powerupType, bool partOfSuper)
	{
		_playerModel.StartPowerup(pos, powerupType, partOfSuper);
	}
}
