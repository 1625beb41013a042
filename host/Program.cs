using System;
using UnityEngine;

// The start: loads the scene as Unity does, then runs the engine loop as a player would play it and prints
// what the player sees: each screen, the game's state, the height, score and gummies.
static class Program
{
	static int _frame;

	static void Main(string[] args)
	{
		Scene.Build();
		ScreenManager.onShowComplete += s => Print("screen " + s);
		EventManager.onMainMenu += () => Print("state MainMenu");
		EventManager.onStartGame += () => Print("state Ready");
		EventManager.onIntroStart += () => Print("state Intro");
		EventManager.onLaunch += () => Print("state Playing");
		EventManager.onPauseGame += () => Print("state Paused");
		EventManager.onResumeGame += () => Print("state Playing (resumed)");
		EventManager.onGameOver += k => Print("state GameOver: " + k);
		EventManager.onGameResult += () => Print("state Result: height " + SessionData.inst.heightReached + " m, score " + SessionData.inst.score + ", gummy " + SaveManager.inst.gummy);
		EventManager.onMissionComplete += m => Print("mission complete: " + m.GetText(false) + " (+" + m.xp + " xp)");
		SaveManager.onPlayerLevelChanged += level => Print("level " + level + ": " + (UpgradeType)level + " unlocked");
		EventManager.onConnectionComplete += ok => Print(ok ? "connected" : "not connected (offline)");

		Until(() => Shown(ScreenType.MainMenu), 600);
		Scene.Click(Scene.screenMainMenu.btnPlay);
		if (Shown(ScreenType.FacebookLogin) || Until(() => Shown(ScreenType.FacebookLogin), 120))
		{
			Scene.Click(Scene.screens[ScreenType.FacebookLogin].GetComponent<ScreenFacebookLogin>().btnConnect);
			Run(30);
			Print("login screen says " + Scene.screens[ScreenType.FacebookLogin].GetComponent<ScreenFacebookLogin>().lblStatus.text);
			Scene.Click(Scene.screens[ScreenType.FacebookLogin].transform.FindChild("BtnSkip"));
		}
		Run(120);
		EngineLoop.Quit();
	}

	static bool Shown(ScreenType type)
	{
		var screen = Scene.screens[type];
		return screen.gameObject.activeInHierarchy && screen.uiHider.isShowing;
	}

	static bool Until(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done())
				return true;
			Run(1);
		}
		return done();
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineLoop.RunFrame();
			_frame++;
		}
	}

	static void Print(string what)
	{
		Console.WriteLine("[frame " + _frame + ", " + Time.time.ToString("0.00") + " s] " + what);
	}
}
