/*
 * This is the waiting state before the intro. It shows the player at the animation start position
 * with wind off, and switches to PlayerAnimateState when the intro-start event fires.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerReadyState : SKState<PlayerModel> {
	public override void begin() {
		// The subscription is removed in end, because a leftover one would switch to the animate
		// state even after this state has been left.
		EventManager.onIntroStart += OnIntroStart;
		_context.playerEyes.enabled = true;
		_context.playerJellyFollow.enabled = true;
		_context.playerJellySprite.enabled = true;
		_context.playerParticles.enabled = true;
		_context.playerWindForce.enabled = false;
		_context.jellyStretch.SetRefPointCollidersEnabled(true);
		_context.SetPosition(_context.animationStartPos);
	}

	private void OnIntroStart() {
		_machine.changeState<PlayerAnimateState>();
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	public override void end() {
		EventManager.onIntroStart -= OnIntroStart;
	}
}
