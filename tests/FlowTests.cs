/*
 * Drives the game from start-up through the main menu, the login screen, a run, pause and
 * settings, and checks the logic state, which screens are shown, saved values and audio after each
 * step. Each test starts from a rebuilt world, clicks controls with Scene.Click, and moves time on
 * with EngineLoop or waits with World.Until. LogicState lets the tests assert the flow without
 * public access to the game logic's state machine.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Start-up, screens and game flow (J1, J3-J8), through the host's scene and the engine loop.
public class FlowTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so each one starts from World.Fresh and then
	/// Scene.Build. StartWithAudioSavedOffIsSilent repeats this pair with a pref set between the
	/// calls, and the build sees that pref.
	/// </summary>
	public FlowTests()
	{
		World.Fresh();
		Scene.Build();
	}

	/// <summary>
	/// Uses reflection to read the private instance field _machine from the GameLogic component,
	/// then its currentState property, and returns the state's runtime type name, such as
	/// "GLMainMenuState". Renaming the field, the property or a state class breaks every assertion
	/// that uses this.
	/// </summary>
	internal static string LogicState()
	{
		var machine = typeof(GameLogic).GetField("_machine", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Scene.gameLogic.GetComponent<GameLogic>());
		return machine.GetType().GetProperty("currentState").GetValue(machine).GetType().Name;
	}

	/// <summary>
	/// Fetches component T from the screen object registered for the given type, e.g.
	/// On&lt;ScreenSettings&gt;(ScreenType.Settings).
	/// </summary>
	static T On<T>(ScreenType type) where T : Component
	{
		return Scene.screens[type].GetComponent<T>();
	}

	[Fact]
	public void StartUpConnectsOfflineAndShowsTheMainMenu()
	{
		// success starts as true, so the final check proves the completion handler ran and
		// reported false.
		bool started = false, complete = false, success = true;
		EventManager.onStartConnecting += () => started = true;
		EventManager.onConnectionComplete += ok => { complete = true; success = ok; };
		Assert.True(Scene.screens[ScreenType.Loading].gameObject.activeInHierarchy);
		// After ten frames the SDK is still not initialised. The eleventh frame initialises it,
		// and the connection attempt then ends without success because no test user is set.
		EngineLoop.RunFrames(10);
		Assert.False(FB.IsInitialized);
		EngineLoop.RunFrame();
		Assert.True(FB.IsInitialized);
		Assert.True(started && complete && !success);
		// Offline, the Facebook button is shown, the invite button is hidden and Play is in the
		// Attention state.
		World.ToMainMenu();
		Assert.Equal("GLMainMenuState", LogicState());
		Assert.True(Scene.screenMainMenu.btnFacebook.gameObject.activeSelf);
		Assert.False(Scene.screenMainMenu.btnInvite.gameObject.activeSelf);
		Assert.Equal(UIButtonAdjustable.State.Attention, Scene.screenMainMenu.btnPlay.state);
	}

	[Fact]
	public void PlayLeadsToLoginOnceThenIntoTheRun()
	{
		World.ToMainMenu();
		// The intro tune must be playing exactly once, since Single throws otherwise. Its handle
		// is kept so the test can later check the fade and the stop.
		var tune = SoundKit.instance.playingSounds.Single(s => s.clip == AudioManager.inst.acIntroTune);
		Scene.Click(Scene.screenMainMenu.btnPlay);
		World.Until(() => World.Shown(ScreenType.FacebookLogin));
		// The static nextScreen holds where the login screen goes next, here the gift screen.
		Assert.Equal(ScreenType.Gift, ScreenFacebookLogin.nextScreen);

		bool launched = false;
		EventManager.onLaunch += () => launched = true;
		// Skipping the login reaches GLReadyState within the click and shows the start set. Two
		// frames later the intro state is running and the tune is still playing, but below full
		// volume.
		Scene.Click(Scene.screens[ScreenType.FacebookLogin].transform.FindChild("BtnSkip"));
		Assert.Equal("GLReadyState", LogicState());
		Assert.True(Scene.gameLogic.startSet.activeSelf);
		EngineLoop.RunFrames(2);
		Assert.Equal("GLIntroState", LogicState());
		Assert.True(tune.isPlaying && tune.volume < 1f);
		// The launch event ends the intro: by then the logic is playing and the tune has stopped.
		World.Until(() => launched);
		Assert.Equal("GLPlayingState", LogicState());
		Assert.False(tune.isPlaying);
	}

	[Fact]
	public void TheIntroExplodesTheHoverMachineAndCleanupPutsItBack()
	{
		// The hover machine is inactive inside the start set, so the search includes inactive
		// children. Part0's position before the run is what cleanup must restore.
		var machine = Scene.gameLogic.startSet.GetComponentInChildren<HoverExplode>(true);
		var part = machine.transform.FindChild("Part0");
		var start = part.position;
		World.StartRun();
		Assert.True(part.gameObject.activeSelf);
		Assert.True(part.rigidbody2D.isKinematic);
		// Just over three seconds into the run, the explosion particles play and the part has been
		// made dynamic and has moved. Firing game cleanup deactivates it and puts it back at its
		// start position.
		EngineLoop.RunSeconds(3.1f);
		Assert.True(machine.psExplode.isPlaying);
		Assert.False(part.rigidbody2D.isKinematic);
		Assert.NotEqual(start, part.position);
		EngineLoop.Run(EventManager.FireGameCleanup);
		Assert.False(part.gameObject.activeSelf);
		Assert.Equal(start, part.position);
	}

	[Fact]
	public void PauseStopsTimeAndQuitSavesAndReturnsToTheMenu()
	{
		World.StartRunToLaunch();
		// Seven XP collected in the session, which quitting from the pause screen must add to the
		// saved total.
		SessionData.inst.xpCollected = 7;
		var pauseButton = Scene.hud.FindChild("PauseBtn").GetComponentInChildren<UIButton>();

		// timeScale drops to 0 during the click itself, before the pause screen is shown. Resume
		// restores 1 and stays in the playing state.
		Scene.Click(pauseButton);
		Assert.Equal(0f, Time.timeScale);
		World.Until(() => World.Shown(ScreenType.Pause));
		Scene.Click(Scene.screens[ScreenType.Pause].transform.FindChild("BtnResume"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("GLPlayingState", LogicState());

		Scene.Click(pauseButton);
		World.Until(() => World.Shown(ScreenType.Pause));
		// The saved XP is read just before Quit, so the assertion checks only that the session's 7
		// are added.
		int xp = SaveManager.inst.xp;
		Scene.Click(Scene.screens[ScreenType.Pause].transform.FindChild("BtnQuit"));
		Assert.Equal(xp + 7, SaveManager.inst.xp);
		Assert.Equal("GLMainMenuState", LogicState());
		// timeScale is 1 again once the menu is reached.
		World.ToMainMenu();
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AudioToggleFlipsTheSettingAndItsLabel()
	{
		World.ToMainMenu();
		Scene.Click(Scene.screenMainMenu.transform.FindChild("BtnSettings"));
		World.Until(() => World.Shown(ScreenType.Settings));
		var audio = Scene.screens[ScreenType.Settings].transform.FindChild("BtnAudio");
		var label = audio.GetComponentInChildren<UILabel>();
		// Each click flips the saved flag, the label text and AudioListener.volume between 1 and
		// 0.
		Assert.Equal("Audio: ON", label.text);
		Scene.Click(audio);
		Assert.False(SaveManager.inst.audioEnabled);
		Assert.Equal("Audio: OFF", label.text);
		Assert.Equal(0f, AudioListener.volume);
		Scene.Click(audio);
		Assert.Equal("Audio: ON", label.text);
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void StartWithAudioSavedOffIsSilent()
	{
		World.Fresh();
		// The flag is written between Fresh and Build, so the build starts muted.
		PlayerPrefs.SetInt("audioEnabled", 0);
		Scene.Build();
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void LoginAndLogoutButtonsFollowTheConnection()
	{
		// A test user lets the connection succeed. It is set before ToMainMenu so that start-up
		// connects.
		FB.SetTestUser("100", "Jelly");
		World.ToMainMenu();
		Assert.True(Scene.connection.isConnected);
		Scene.Click(Scene.screenMainMenu.transform.FindChild("BtnSettings"));
		World.Until(() => World.Shown(ScreenType.Settings));
		var settings = On<ScreenSettings>(ScreenType.Settings);
		Assert.True(settings.btnLogout.gameObject.activeSelf);
		Assert.False(settings.btnLogin.gameObject.activeSelf);
		// Logout disconnects and swaps the two buttons within the same click.
		Scene.Click(settings.btnLogout);
		Assert.False(Scene.connection.isConnected);
		Assert.True(settings.btnLogin.gameObject.activeSelf);
		Assert.False(settings.btnLogout.gameObject.activeSelf);
	}

	[Fact]
	public void LoginScreenReportsARefusedSignIn()
	{
		World.ToMainMenu();
		Scene.Click(Scene.screenMainMenu.btnPlay);
		World.Until(() => World.Shown(ScreenType.FacebookLogin));
		var login = On<ScreenFacebookLogin>(ScreenType.FacebookLogin);
		Assert.Equal("NOT CONNECTED", login.lblStatus.text);
		// The handler captures the label at the moment connecting starts, because by the end of
		// the click the refused sign-in has set it back to NOT CONNECTED.
		string during = null;
		EventManager.onStartConnecting += () => during = login.lblStatus.text;
		Scene.Click(login.btnConnect);
		Assert.Equal("CONNECTING...", during);
		Assert.Equal("NOT CONNECTED", login.lblStatus.text);
		Assert.Equal(UIButtonAdjustable.State.Attention, login.btnConnect.state);
	}

	[Fact]
	public void LoginScreenConnectsAndMovesOnAfterASecond()
	{
		World.ToMainMenu();
		FB.SetTestUser("100", "Jelly");
		Scene.Click(Scene.screenMainMenu.btnPlay);
		World.Until(() => World.Shown(ScreenType.FacebookLogin));
		var login = On<ScreenFacebookLogin>(ScreenType.FacebookLogin);
		Scene.Click(login.btnConnect);
		// After CONNECTED! appears, the login screen is still shown 0.9 s later, so the move to
		// the gift screen comes only after about a second.
		World.Until(() => login.lblStatus.text == "CONNECTED!", 10);
		EngineLoop.RunSeconds(0.9f);
		Assert.True(World.Shown(ScreenType.FacebookLogin));
		World.Until(() => World.Shown(ScreenType.Gift), 120);
	}

	[Fact]
	public void AndroidBackOnTheMainMenuQuits()
	{
		World.ToMainMenu();
		// Escape stands in here for the back key. One frame on the main menu is enough for a quit
		// to be requested.
		Input.PressKey(KeyCode.Escape);
		EngineLoop.RunFrame();
		Assert.True(Application.isQuitRequested);
	}
}
