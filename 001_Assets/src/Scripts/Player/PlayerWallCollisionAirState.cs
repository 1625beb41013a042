/*
 * Handles wall contact while the player is airborne. Enter and stay contacts are filtered by the
 * model's stick flags, the collider tag is parsed into a wall type, and the type is broadcast
 * through PlayerWallCollision so that OnWallCollision applies its effect. Rock sticks at once, mud
 * may stick or slide, bounce is handed to the model, and ice only slides. _lastCollType stops
 * slide effects from restarting on every contact.
 */
using UnityEngine;
using Prime31.StateKit;

public class PlayerWallCollisionAirState : SKState<PlayerWallCollisionModel> {

	private Vector2 _rockImpactPos;
	/// <summary>
	/// Holds the wall type of the previous handled contact. It is reset to None when the player
	/// leaves a wall-layer collider, so the next mud or ice contact restarts its effect and sound.
	/// </summary>
	private WallType _lastCollType;

	public override void begin() {
		// Started alongside the stay subscription; the disabled state stops it.
		_context.StartCollisionStayCheckDelay();
		_context.coll2DEvents.onCollisionEnter2D += OnCollisionEnter2DHandler;
		_context.coll2DEvents.onCollisionExit2D += OnCollisionExit2DHandler;
		_context.collStay2DEvents.onCollisionStay2D += OnCollisionStay2DHandler;
		PlayerWallCollision.onWallCollision += OnWallCollision;
		// The bounce count starts from zero for each airborne phase.
		_context.bounceCount = 0;
	}

	private void OnCollisionEnter2DHandler(Collision2D coll) {
		// The shared effect manager is moved to the first contact point before any effect can
		// play.
		CollisionFxManager.inst.transform.position = coll.contacts[0].point;
		if(_context.canStick) {
			OnCollisionHandler(coll);
		}
	}

	private void OnCollisionExit2DHandler(Collision2D coll) {
		if(coll.collider.gameObject.layer == (int)CollisionLayer.Wall) {
			_lastCollType = WallType.None;
		}
	}

	private void OnCollisionStay2DHandler(Collision2D coll) {
		CollisionFxManager.inst.transform.position = coll.contacts[0].point;
		// Stay contacts use their own flag, separate from canStick, so sticking while sliding can
		// be gated apart from first contact.
		if(_context.canStickOnCollisionStay) {
			OnCollisionHandler(coll);
		}
	}

	private void OnCollisionHandler(Collision2D coll) {
		WallType wt;
		// Colliders whose tag is not a WallType name are ignored.
		if(Enum<WallType>.TryParse(coll.collider.tag, out wt)) {
			// Goes through the static event rather than a direct call, so every listener sees each
			// wall hit.
			PlayerWallCollision.FireWallCollision(coll, wt);
		}
	}

	private void OnWallCollision(Collision2D coll, WallType wt) {
		// An active sticky powerup may change the wall type before it is handled.
		wt = PowerupSticky.MutateWallType(wt);

		switch(wt) {
			case WallType.Rock:
				CollisionFxManager.inst.PlayRockLand();
				SoundKit.instance.playPitchedSound(_context.acLand, 0.8f);
				// This stick event is what PlayerAirState turns into a landing and then the
				// resting state.
				PlayerWallCollision.FireStartSticking(coll);
				WallCollider wc = coll.collider.GetComponent<WallCollider>();
				if(wc!=null) {
					_context.UpdateSlime(coll.contacts[0].point.y, wc.isLeft);
				}
				break;
			case WallType.Mud:
				// The effect and sound start only when the type changes, so repeated stay contacts
				// on the same mud do not retrigger them.
				if(_lastCollType != wt) {
					CollisionFxManager.inst.StartMud();
					SoundKit.instance.playSound(_context.acSlideMud);
				}
				OnCollisionMud(coll);
				break;
			case WallType.Bounce:
				_context.HandleBouncyImpact(coll);
				break;
			case WallType.Ice:
				if(_lastCollType != wt) {
					CollisionFxManager.inst.StartIce();
					SoundKit.instance.playSound(_context.acSlideIce);
				}
				wc = coll.collider.GetComponent<WallCollider>();
				if(wc!=null) {
					_context.UpdateSlime(coll.contacts[0].point.y, wc.isLeft);
				}
				break;
		}

		// Recorded after the switch so the next contact compares against it; the mutated type is
		// stored, not the parsed tag.
		_lastCollType = wt;
	}

	private void OnCollisionMud(Collision2D coll) {
		// The slime is updated on every mud contact, before the stick check.
		_context.UpdateSlime(coll.contacts[0].point.y, coll.collider.GetComponent<WallCollider>().isLeft);
		// When the check passes, the player sticks with a higher-pitched landing sound; otherwise
		// friction is applied and the slide goes on.
		if(_context.CheckMudStick()) {
			SoundKit.instance.playPitchedSound(_context.acLand, 1.2f);
			PlayerWallCollision.FireStartSticking(coll);
		} else {
			_context.HandleMudSlideFriction();
		}
	}

	public override void reason() {
	}

	public override void update(float deltaTime) {
	}

	public override void end() {
		_context.coll2DEvents.onCollisionEnter2D -= OnCollisionEnter2DHandler;
		_context.coll2DEvents.onCollisionExit2D -= OnCollisionExit2DHandler;
		_context.collStay2DEvents.onCollisionStay2D -= OnCollisionStay2DHandler;
		PlayerWallCollision.onWallCollision -= OnWallCollision;
	}
}
