/*
 * This is the death state. It shuts off the player's behaviours and physics, hides the jelly
 * colliders, resets the pulled shape and drops powerups. It then plays the explosion particles,
 * the death sound and an upward camera shake. Nothing is restored in end.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerDyingState : SKState<PlayerModel> {
	public override void begin() {
		_context.playerAnimation.enabled = false;
		_context.playerEyes.enabled = false;
		_context.playerJellyFollow.enabled = false;
		_context.playerJellyPull.enabled = false;
		_context.playerJellySprite.enabled = false;
		_context.playerWallCollision.enabled = false;
		_context.playerPhysics.enabled = false;
		// Turned off separately from playerPhysics, which only covers the main collider and the
		// rigidbody.
		_context.jellyStretch.SetRefPointCollidersEnabled(false);
		_context.playerJellyPull.ResetShape ();
		_context.DisablePowerups ();
		_context.playerParticles.Explode();
		SoundKit.instance.playSound(_context.acPlayerDies);
		GameCameraModel.inst.Shake(Vector2.up, 0.05f, 0.5f);
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	public override void end() {
	}
}
