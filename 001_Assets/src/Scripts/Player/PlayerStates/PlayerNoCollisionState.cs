/*
 * Keeps the player visible while removing collision. Physics and the reference-point colliders are
 * turned off in begin and restored in end, while the eyes, follow and sprite stay shown.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerNoCollisionState : SKState<PlayerModel> {
	public override void begin() {
		_context.playerPhysics.enabled = false;
		_context.jellyStretch.SetRefPointCollidersEnabled(false);
		_context.playerEyes.enabled = true;
		_context.playerJellyFollow.enabled = true;
		_context.playerJellySprite.enabled = true;
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	public override void end() {
		_context.playerPhysics.enabled = true;
		_context.jellyStretch.SetRefPointCollidersEnabled(true);
	}
}
