/*
 * Plays the intro animation from the stored start position with the visuals on. When the animation
 * reports completion, the machine moves to PlayerJumpTransition. Leaving this state turns physics
 * on and fires the launch event.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerAnimateState : SKState<PlayerModel> {
	public override void begin() {
		_context.playerAnimation.onAnimationComplete += OnAnimationComplete;
		_context.SetPosition(_context.animationStartPos);
		_context.playerAnimation.enabled = true;
		_context.playerEyes.enabled = true;
		_context.playerJellyFollow.enabled = true;
		_context.playerJellySprite.enabled = true;
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	/// <summary>
	/// Reached only through the onAnimationComplete subscription made in begin.
	/// </summary>
	private void OnAnimationComplete() {
		_machine.changeState<PlayerJumpTransition>();
	}

	/// <summary>
	/// Physics is switched on here, before the next state runs, because PlayerJumpTransition ends
	/// by calling Launch.
	/// </summary>
	public override void end() {
		_context.playerAnimation.onAnimationComplete -= OnAnimationComplete;
		_context.playerAnimation.enabled = false;
		_context.playerPhysics.enabled = true;
		EventManager.FireLaunch();
	}
}
