/*
 * This is the wall machine's idle state. It restores the base friction and stops the stay-check
 * delay that the air state started, and it handles no collisions.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerWallCollisionDisabledState : SKState<PlayerWallCollisionModel> {

	public override void begin() {
		_context.SetFriction(_context.baseFriction);
		_context.StopCollisionStayCheckDelay();
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	public override void end() {

	}
}
