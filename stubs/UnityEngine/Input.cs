// Stand-in for UnityEngine.Input: touches, keys and the mouse that the host or a test sets for the next
// frame; they are cleared when that frame ends.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None,
		Escape,
		LeftArrow,
		RightArrow
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] _touches = new Touch[0];
		static readonly HashSet<string> _keysDown = new HashSet<string>();

		public static Touch[] touches
		{
			get { return (Touch[])_touches.Clone(); }
		}

		public static bool GetKeyDown(string name)
		{
			return _keysDown.Contains(name);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _keysDown.Contains(Name(key));
		}

		static string Name(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.Escape: return "escape";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				default: return "";
			}
		}

		// The host's side: what the player does in the next frame.
		public static void SetTouches(params Touch[] touches)
		{
			_touches = touches;
		}

		public static void PressKey(string name)
		{
			_keysDown.Add(name);
		}

		public static void PressKey(KeyCode key)
		{
			_keysDown.Add(Name(key));
		}

		internal static void EndFrame()
		{
			_touches = new Touch[0];
			_keysDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
		}
	}
}
