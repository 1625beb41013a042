using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// A fresh world for each test: the engine's objects, the game's static events and fields as they were at
// the start, and empty stores in the server and sign-in stand-ins.
static class World
{
	static Dictionary<FieldInfo, object> _statics;

	public static void Fresh()
	{
		EngineLoop.ResetWorld();
		// The snapshot is taken only once, on the first call, so every later test starts from
		// those values.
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
		// A fixed seed makes random placements repeat from run to run.
		UnityEngine.Random.InitState(1);
	}

	public static bool Shown(ScreenType type)
	{
		var screen = Scene.screens[type];
		return screen.gameObject.activeInHierarchy && screen.uiHider.isShowing;
	}

	public static void Until(Func<bool> done, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
			EngineLoop.RunFrame();
		// done is checked again after the loop, so a timeout fails with a message rather than
		// passing silently.
		Assert.True(done(), "not reached in " + maxFrames + " frames");
	}

	// Start-up as the game runs it, to the main menu (offline unless the test signed a user in first).
	public static void ToMainMenu()
	{
		Until(() => Shown(ScreenType.MainMenu));
	}

	// A run as the player starts it with Play (from the main menu after start-up, or again during or after a
	// run as the result screen's Play does), into the intro.
	public static void StartRun()
	{
		if (Scene.screenManager.screenLoading.gameObject.activeSelf)
			ToMainMenu();
		// Cleared so that Play starts the run without the Facebook step.
		SaveManager.inst.showFacebookOnPlay = false;
		if (Shown(ScreenType.MainMenu))
			Scene.Click(Scene.screenMainMenu.btnPlay);
		else
			EngineLoop.Run(Scene.screenMainMenu.Play);
		EngineLoop.RunFrames(2);
	}

	// A run started with Play, up to the launch that ends the player's intro.
	public static void StartRunToLaunch()
	{
		bool launched = false;
		// The handler is added before the run starts, so the launch can't be missed.
		EventManager.onLaunch += () => launched = true;
		StartRun();
		Until(() => launched);
	}
}
