// Stands in for the Parse Unity SDK's ParseAnalytics: the app-opened event goes to no server; its task completes at once.
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseAnalytics
	{
		public static Task TrackAppOpenedAsync()
		{
			return Task.CompletedTask;
		}
	}
}
