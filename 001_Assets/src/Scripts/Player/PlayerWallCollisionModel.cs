/*
 * Handles the player's contact with walls. Velocity checks decide whether the body is slow enough
 * to stick or to rest, and two named coroutines gate sticking after an impact by clearing flags
 * and setting them again after set delays. The main collider's friction is swapped by the
 * direction of travel. Bouncy surfaces relaunch the body one physics step later, with a speed
 * scaled from its current speed and damped by the running bounce count. Awake caches the
 * components the other methods use.
 */
using UnityEngine;
using System.Collections;

public class PlayerWallCollisionModel : MonoBehaviour {

	public event System.Action<Collision2D> onStartSticking = delegate{};

	public SlimeManager slimeManager;

	public AudioClip acLand;
	public AudioClip acBounceSurface;
	public AudioClip acSlideMud;
	public AudioClip acSlideIce;

	[HideInInspector]
	public Collision2DEvents coll2DEvents;

	[HideInInspector]
	public CollisionStay2DEvents collStay2DEvents;

	[HideInInspector]
	public PlayerJellySprite playerJellySprite;

	[HideInInspector]
	public int bounceCount = 0;

	private Collider2D _mainCollider;
	private Rigidbody2D _rigidbody2D;
	private bool _canStickOnCollisionStay;
	private bool _canStick;

	public float collisionStayCheckDelay = 0.2f;
	public float stickDelay = 0.05f;
	public float stickVelocityLimit = 1.0f;
	public float restVelocityLimit = 0.1f;
	public float baseFriction = 0.1f;
	public float downMudFriction = 40f;
	public Vector2 bounceMagnitudeRange = new Vector2(6f,20f);
	public float bounceMagnitudeBase = 10f;
	public float upWeight = 10f;

	public bool canStickOnCollisionStay { get { return _canStickOnCollisionStay; } }
	public bool canStick { get { return _canStick; } }

	private void Awake() {
		coll2DEvents = transform.GetComponentInChildren<Collision2DEvents>();
		collStay2DEvents = transform.GetComponentInChildren<CollisionStay2DEvents>();
		_mainCollider = transform.FindChild("MainCollider").GetComponent<Collider2D>();
		_rigidbody2D = rigidbody2D;
		playerJellySprite = GetComponent<PlayerJellySprite>();
	}

	public bool CheckMudStick() {
		// Compares squared speed, so the limit is squared too: velocity (0.6, 0.6) gives 0.72,
		// under 1.0, so it sticks.
		return _rigidbody2D.velocity.sqrMagnitude < stickVelocityLimit;
	}

	public bool CheckStickRest() {
		// With the default 0.1 the speed must be below about 0.316 to count as resting.
		return _rigidbody2D.velocity.sqrMagnitude < restVelocityLimit;
	}

	/// <summary>
	/// Stopping before starting restarts each timer, so repeated impacts push the delays out
	/// instead of stacking coroutines; wall attraction stays off until StickDelayCR turns it back
	/// on.
	/// </summary>
	public void StartCollisionStayCheckDelay() {
		_canStickOnCollisionStay = false;
		StopCoroutine("CollisionStayCheckDelayCR");
		StartCoroutine("CollisionStayCheckDelayCR");
		_canStick = false;
		playerJellySprite.DisableWallAttract();
		StopCoroutine("StickDelayCR");
		StartCoroutine("StickDelayCR");
	}

	/// <summary>
	/// Only stops the timers; both flags keep whatever value they last had.
	/// </summary>
	public void StopCollisionStayCheckDelay() {
		StopCoroutine("CollisionStayCheckDelayCR");
		StopCoroutine("StickDelayCR");
		playerJellySprite.DisableWallAttract();
	}

	public void HandleMudSlideFriction() {
		if(IsDown()) {
			SetFriction(downMudFriction);
		} else {
			SetFriction(baseFriction);
		}
	}

	public bool IsDown() {
		return _rigidbody2D.velocity.y < 0; 
	}

	public void SetFriction(float friction) {
		// Compares whole-number parts, so 0.1 to 40 applies but 0.1 to 0.5 (both 0) is skipped.
		if((int)_mainCollider.sharedMaterial.friction != (int)friction) {
			// sharedMaterial is the asset itself, so any other collider using it gets the same
			// friction.
			_mainCollider.sharedMaterial.friction = friction;
			// Re-enabling the collider re-registers it with the physics engine so the new friction
			// takes effect.
			_mainCollider.enabled = false;
			_mainCollider.enabled = true;
		}
	}

	public void HandleBouncyImpact(Collision2D coll) {
		EventManager.FirePlayerBounce();

		SoundKit.instance.playSound(acBounceSurface);
		CollisionFxManager.inst.PlayBounce();

		StartCollisionStayCheckDelay();

		StartCoroutine("HandleBouncyImpactCR",coll);
	}

	IEnumerator HandleBouncyImpactCR(Collision2D coll) {

		bounceCount++;

		// Bounces 1 to 3 keep full strength; bounce 4 gives 0.9, bounce 5 gives 0.8, and from
		// bounce 13 on it is 0.
		float bounceDecay = Mathf.Max(1-Mathf.Max(bounceCount-3,0)*0.1f,0f);

		// Waits one physics step so the velocity read below is the one after the collision was
		// resolved.
		yield return new WaitForFixedUpdate();
		float magVal = rigidbody2D.velocity.magnitude/bounceMagnitudeBase;
		// Lerp clamps its factor to 0..1: speed 5 gives 0.5 and so 13, and speed 10 or more gives
		// 20, before decay.
		float magnitude = Mathf.Lerp(bounceMagnitudeRange.x,bounceMagnitudeRange.y, magVal)*bounceDecay;
		// The upward bias tilts the direction before normalizing: (5,0) plus (0,10) points along
		// about (0.45, 0.89).
		Vector2 newVelocity = (_rigidbody2D.velocity + (Vector2.up * upWeight)).normalized * magnitude;
		_rigidbody2D.velocity = newVelocity;
	}

	public void UpdateSlime(float height, bool isWallLeft = true) {
		slimeManager.UpdateSlime(height, isWallLeft);
	}

	private IEnumerator CollisionStayCheckDelayCR() {
		yield return new WaitForSeconds(collisionStayCheckDelay);
		_canStickOnCollisionStay = true;
	}

	private IEnumerator StickDelayCR() {
		yield return new WaitForSeconds(stickDelay);
		_canStick = true;
		playerJellySprite.EnableWallAttract();
	}
}
