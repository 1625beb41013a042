// Stands in for GameAnalytics' Unity SDK class GA (GA.API.Design.NewEvent): nothing is sent; every design
// event is remembered in GA.Events, in the order sent, for the tests to read.
using System.Collections.Generic;

public static class GA
{
	// Every design event sent: its name and value (null when sent without one).
	public static readonly List<(string name, float? value)> Events = new List<(string name, float? value)>();

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Events.Add((eventName, null));
			}

			public static void NewEvent(string eventName, float eventValue)
			{
				Events.Add((eventName, eventValue));
			}
		}
	}
}
