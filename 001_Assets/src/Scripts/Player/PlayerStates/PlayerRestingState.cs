/*
 * This state holds the player on a wall while it waits for a shot. It enables the stay and pull
 * components and maps the pull's visual events onto eye and sprite feedback. On a launch it stores
 * the vector and moves to PlayerJumpTransition. End removes all five subscriptions and disables
 * stay and pull again.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerRestingState : SKState<PlayerModel> {
	public override void begin() {
		_context.playerStay.enabled = true; 
		_context.playerJellyPull.enabled = true;
		_context.playerEyes.SetEyeState(EyeState.Resting);
		PlayerJellyPull.onVisualResting += OnVisualResting;
		PlayerJellyPull.onVisualPressed += OnVisualPressed;
		PlayerJellyPull.onVisualAiming += OnVisualAiming;
		PlayerJellyPull.onVisualInvalidShot += OnVisualInvalidShot;
		PlayerJellyPull.onLaunchCharacter += OnLaunchCharacter;
	}

	private void OnVisualResting() {
		_context.playerEyes.SetEyeState(EyeState.Resting);
	}

	/// <summary>
	/// On a press, a zero direction centres the pupils and the sprite is pushed out.
	/// </summary>
	private void OnVisualPressed() {
		_context.playerEyes.SetEyeState(EyeState.Aiming);
		_context.playerEyes.SetPupilDirection(Vector2.zero);
		_context.playerJellySprite.PushOut();
	}

	/// <summary>
	/// While aiming, the pupils follow the look vector on each event.
	/// </summary>
	private void OnVisualAiming(Vector2 lookVector) {
		_context.playerEyes.SetEyeState(EyeState.Aiming);
		_context.playerEyes.SetPupilDirection(lookVector);
	}

	private void OnVisualInvalidShot() {
		_context.playerEyes.SetEyeState(EyeState.AimingInvalid);
	}

	/// <summary>
	/// The vector is stored first, so it is already in place when PlayerJumpTransition's end calls
	/// Launch inside this changeState.
	/// </summary>
	private void OnLaunchCharacter(Vector2 launchVector) {
		_context.nextLaunchVector = launchVector;
		_machine.changeState<PlayerJumpTransition>();
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	/// <summary>
	/// All five unsubscriptions are needed, because these are static events and would otherwise
	/// keep driving the eyes and the machine.
	/// </summary>
	public override void end() {
		PlayerJellyPull.onVisualResting -= OnVisualResting;
		PlayerJellyPull.onVisualPressed -= OnVisualPressed;
		PlayerJellyPull.onVisualAiming -= OnVisualAiming;
		PlayerJellyPull.onVisualInvalidShot -= OnVisualInvalidShot;
		PlayerJellyPull.onLaunchCharacter -= OnLaunchCharacter;
		_context.playerStay.enabled = false;
		_context.playerJellyPull.enabled = false;
	}
}
