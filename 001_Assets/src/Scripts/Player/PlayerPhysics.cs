/*
 * Ties physics to this component's enabled state. Enabling turns on the MainCollider child's
 * collider and makes the rigidbody dynamic, and disabling reverses both.
 */
using UnityEngine;

public class PlayerPhysics : MonoBehaviour {

	private void OnEnable() {
		this.transform.FindChild("MainCollider").GetComponent<Collider2D>().enabled = true;
		this.rigidbody2D.isKinematic = false;
	}

	private void OnDisable() {
		this.transform.FindChild("MainCollider").GetComponent<Collider2D>().enabled = false;
		this.rigidbody2D.isKinematic = true;
	}
}
