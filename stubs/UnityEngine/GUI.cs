// Stand-in for Unity's immediate-mode GUI used by the game's OnGUI debug code: GUI.color and GUI.Label,
// GUILayout.Button/Label/Width/Height. Nothing is drawn. A button reports a click when the host or a test
// pressed its text beforehand with GUILayout.Click(text): the next Button drawn with that text returns true.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		public static void Label(Rect position, string text)
		{
		}

		// Back to the defaults and no pending clicks, for a fresh world.
		internal static void Reset()
		{
			color = Color.white;
			GUILayout.Reset();
		}
	}

	public sealed class GUILayoutOption
	{
		readonly string _kind;
		readonly float _value;

		internal GUILayoutOption(string kind, float value)
		{
			_kind = kind;
			_value = value;
		}
	}

	public static class GUILayout
	{
		static readonly List<string> _pressed = new List<string>();

		// The host's or a test's press on the button with this text, reported by the next Button(text).
		public static void Click(string text)
		{
			_pressed.Add(text);
		}

		internal static void Reset()
		{
			_pressed.Clear();
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return _pressed.Remove(text);
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption("Width", width);
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption("Height", height);
		}
	}
}
