using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A fresh world for each test: the engine's objects, the game's static events and fields as they were at
// the start, and empty stores in the server and sign-in stand-ins.
static class World
{
	static Dictionary<FieldInfo, object> _statics;

	public static void Fresh()
	{
		EngineLoop.ResetWorld();
		if (_statics == null)
		{
			_statics = new Dictionary<FieldInfo, object>();
			foreach (var type in typeof(EventManager).Assembly.GetTypes())
				if (!type.ContainsGenericParameters)
					foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsInitOnly && !f.IsLiteral)
							_statics[f] = f.GetValue(null);
		}
		foreach (var pair in _statics)
			pair.Key.SetValue(null, pair.Value);
		Parse.ParseStore.Reset();
		FB.ResetForTests();
		GA.Events.Clear();
		Random.InitState(1);
	}
}
