/*
 * Forwards OnCollisionStay2D messages to subscribers on every physics step of contact.
 */
using UnityEngine;

public class CollisionStay2DEvents : MonoBehaviour {

	public event System.Action<Collision2D> onCollisionStay2D = delegate{};

	private void OnCollisionStay2D(Collision2D coll) {
		onCollisionStay2D(coll);
	}
}
