/*
 * This is a pass-through state. Its begin switches straight to PlayerAirState, so its end runs at
 * once, re-enabling wall collision and calling Launch.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerJumpTransition : SKState<PlayerModel> {
	public override void begin() {
		_machine.changeState<PlayerAirState>();
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	public override void end() {
		_context.playerWallCollision.enabled = true;
		_context.Launch();
	}
}
