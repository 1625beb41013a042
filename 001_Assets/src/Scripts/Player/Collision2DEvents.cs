/*
 * Forwards this object's 2D collision enter and exit messages to subscribers, so components on
 * other objects can react to them.
 */
using UnityEngine;

public class Collision2DEvents : MonoBehaviour {

	public event System.Action<Collision2D> onCollisionEnter2D = delegate{};
	public event System.Action<Collision2D> onCollisionExit2D = delegate{};

	private void OnCollisionEnter2D(Collision2D coll) {
		onCollisionEnter2D(coll);
	}

	private void OnCollisionExit2D(Collision2D coll) {
		onCollisionExit2D(coll);
	}
}
