/*
 * Takes the player out of play by disabling the visual, input, physics and wall components along
 * with any active powerups. Nothing is re-enabled in end, so the next state must turn on whatever
 * it needs.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerHiddenState : SKState<PlayerModel> {
	public override void begin() {
		_context.playerEyes.enabled = false;
		_context.playerJellyPull.enabled = false;
		_context.playerAnimation.enabled = false;
		_context.playerJellyFollow.enabled = false;
		_context.playerJellySprite.enabled = false;
		_context.playerParticles.enabled = false;
		_context.playerPhysics.enabled = false;
		_context.playerStay.enabled = false;
		_context.playerWallCollision.enabled = false;
		_context.DisablePowerups();
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	public override void end() {
	}
}
