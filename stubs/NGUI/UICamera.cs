// Stand-in for NGUI's UICamera: the UI camera component and the static input state that NGUI keeps while it
// delivers OnPress/OnClick/OnHover/OnSelect messages. No input is read here: the host (or a test) sets this
// state and sends the messages to the touched GameObject itself.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	// One finger or the mouse: where it is, how far it moved, and the object it is over now.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
	}

	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static GameObject selectedObject;
	public static GameObject hoveredObject;
	public static MouseOrTouch currentTouch;

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}
}
