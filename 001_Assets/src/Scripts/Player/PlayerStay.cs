/*
 * While enabled, holds the body still by removing gravity and zeroing velocity each physics step.
 * Disabling the component restores the saved gravity scale.
 */
using UnityEngine;

public class PlayerStay : MonoBehaviour {

	private float _gravityScale;

	private void OnEnable() {
		_gravityScale = rigidbody2D.gravityScale;
		rigidbody2D.gravityScale = 0f;
		rigidbody2D.velocity = Vector2.zero;
	}

	private void OnDisable() {
		rigidbody2D.gravityScale = _gravityScale;
	}

	private void FixedUpdate() {
		rigidbody2D.velocity = Vector2.zero;
	}
}
