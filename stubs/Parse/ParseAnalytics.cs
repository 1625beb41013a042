// Stands in for the Parse Unity SDK's ParseAnalytics: remembers how often the app-opened event was tracked.
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseAnalytics
	{
		static int _appOpenedCount;

		public static Task TrackAppOpenedAsync()
		{
			_appOpenedCount++;
			return Task.CompletedTask;
		}

		internal static void Clear()
		{
			_appOpenedCount = 0;
		}
	}
}
