/*
 * Passes Unity's mouse down and up messages on to subscribers.
 */
using UnityEngine;

public class ClickEvents : MonoBehaviour {
	public event System.Action onMouseDown = delegate {};
	public event System.Action onMouseUp = delegate {};

	void OnMouseDown () {
		onMouseDown();
	}

	void OnMouseUp () {
		onMouseUp();
	}
}
