/*
 * Pushes the player's rigidbody with a stored wind force on every physics step. Other code sets
 * windForce, and the game-cleanup event resets it to zero.
 */
using UnityEngine;

public class PlayerWindForce : Singleton<PlayerWindForce> {

	[HideInInspector]
	public Vector2 windForce = Vector2.zero;

	private Rigidbody2D _rigidbody2D;

	protected PlayerWindForce() {
	}

	private void Awake() {
		_rigidbody2D = GetComponentInChildren<Rigidbody2D>();
		EventManager.onGameCleanup += OnGameCleanup;
	}

	private void OnGameCleanup() {
		windForce = Vector2.zero;
	}

	private void OnEnable() {
	}

	private void OnDisable() {
	}

	private void FixedUpdate () {
		// This runs only while the component is enabled, which PlayerAirState limits to flight.
		// ForceMode2D.Force applies the wind as a continuous force rather than an impulse.
		_rigidbody2D.AddForce(windForce, ForceMode2D.Force);
	}
}
