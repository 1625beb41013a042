// Stand-in for UnityEngine.Screen, Application and Debug: a screen size the host sets, a quit request the
// host can see, and the log written to the console.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;

		internal static void Reset()
		{
			width = 640;
			height = 1136;
		}
	}

	public static class Application
	{
		public static bool isQuitRequested { get; private set; }

		public static void Quit()
		{
			isQuitRequested = true;
		}

		internal static void Reset()
		{
			isQuitRequested = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message + " (" + context + ")");
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}
}
