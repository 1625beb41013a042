/*
 * This is the player's flight state. It enables wall collision and wind, updates the maximum
 * height each frame, and switches to the resting state when a landing event fires.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerAirState : SKState<PlayerModel> {

	public override void begin() {
		_context.playerWallCollision.enabled = true;
		_context.playerWindForce.enabled = true;
		_context.playerEyes.SetEyeState(EyeState.Jumping);
		PlayerWallCollision.onStartSticking += OnStartSticking;
		EventManager.onPlayerLand += OnPlayerLand;
	}

	/// <summary>
	/// Turns a wall stick into the general player-land event, so this state's own OnPlayerLand and
	/// any other listeners react through one path.
	/// </summary>
	private void OnStartSticking(Collision2D coll2D) {
		EventManager.FirePlayerLand(coll2D);
	}

	private void OnPlayerLand(Collision2D coll2D) {
		_machine.changeState<PlayerRestingState>();
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
		_context.UpdateMaxHeight();
	}

	/// <summary>
	/// The handlers sit on static events, so a subscription left behind would still call
	/// changeState after this state is left.
	/// </summary>
	public override void end() {
		_context.playerWallCollision.enabled = false;
		_context.playerWindForce.enabled = false;
		PlayerWallCollision.onStartSticking -= OnStartSticking;
		EventManager.onPlayerLand -= OnPlayerLand;
	}
}
