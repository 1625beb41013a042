/*
 * Hosts a second state machine for wall contact, driven by this component's enabled flag. Enabling
 * switches to the air state, which listens for collisions, and disabling switches to the disabled
 * state. The static events relay wall hits and sticks to any listener.
 */
using UnityEngine;
using Prime31.StateKit;

[RequireComponent( typeof( PlayerWallCollisionModel ) )]
public class PlayerWallCollision : MonoBehaviour {

	/// <summary>
	/// Both events start with empty delegates, so firing them needs no null check even when nothing
	/// is subscribed.
	/// </summary>
	public static event System.Action<Collision2D,WallType> onWallCollision = delegate{};
	public static event System.Action<Collision2D> onStartSticking = delegate{};

	private SKStateMachine<PlayerWallCollisionModel> _machine;
	private PlayerWallCollisionModel _playerWallCollisionModel;

	public static void FireWallCollision(Collision2D collision2D, WallType wt) {
		onWallCollision(collision2D, wt);
	}

	public static void FireStartSticking(Collision2D collision2D) {
		onStartSticking(collision2D);
	}

	private void Awake() {
	}

	private void OnEnable() {
		// The machine is built in Start, which runs after the first OnEnable, so this check skips
		// that first call and the machine begins in the disabled state.
		if(_machine!=null) {
			_machine.changeState<PlayerWallCollisionAirState>();
		}
	}

	private void OnDisable() {
		if(_machine!=null) {
			_machine.changeState<PlayerWallCollisionDisabledState>();
		}
	}

	private void Start() {
		_playerWallCollisionModel = GetComponent<PlayerWallCollisionModel>();
		_machine = new SKStateMachine<PlayerWallCollisionModel>( _playerWallCollisionModel, new PlayerWallCollisionDisabledState());
		_machine.addState(new PlayerWallCollisionAirState());
	}

	private void Update() {
		_machine.update(Time.deltaTime);
	}
}
