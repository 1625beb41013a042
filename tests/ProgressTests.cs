/*
 * Checks the game's progression through the events and singletons it exposes. It covers score adds
 * on landing or press, the result tally and records, xp and player levels, missions, upgrade
 * buying and costs, the shortcut and its triggers, the result widgets and the tutorial hand. The
 * constructor gives each test a fresh world built up to the main menu and records every onAddScore
 * add in _adds as "amount combo type", so the expected arrays read like the fired events. Game
 * actions go through Fire, timed effects are advanced with EngineLoop.RunSeconds, and UI text is
 * read by walking child names from the UI root with Find and Text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Score, result, xp and levels, missions, upgrades, shortcut and tutorial (J29-J37), driven by the events
// the rest of the game fires. The loading screen's start leads to the main menu, which needs the cave part:
// the runs here start from the game's own events instead (cleanup, setup, intro, launch).
public class ProgressTests
{
	/// <summary>
	/// Holds each add fired during a test, with amount, combo and score type joined by spaces. The
	/// expected arrays compare the whole list in order, so an extra or missing add fails the
	/// assert.
	/// </summary>
	readonly List<string> _adds = new List<string>();

	/// <summary>
	/// xUnit creates a new instance for every test, so each test starts from a freshly reset world
	/// at the main menu with an empty _adds of its own.
	/// </summary>
	public ProgressTests()
	{
		World.Fresh();
		Scene.Build();
		World.ToMainMenu();
		// The handler is subscribed only after the world reaches the main menu, so adds fired
		// while building it never reach the list.
		EventManager.onAddScore += (amount, combo, type) => _adds.Add(amount + " " + combo + " " + type);
	}

	static void Fire(Action fire)
	{
		// Every event firing and save change in these tests goes through EngineLoop.Run, so they
		// all run the same way inside the engine loop.
		EngineLoop.Run(fire);
	}

	// The whole game's start from the main menu: the player's intro ends with its launch.
	static void StartRun()
	{
		World.StartRunToLaunch();
	}

	static void Land()
	{
		// Each call builds a fresh rock, a Walls parent for it and a jelly collider, then fires a
		// single player-landing event for a collision between them.
		var wall = new GameObject("Rock", typeof(BoxCollider2D));
		wall.transform.SetParent(new GameObject("Walls").transform);
		var jelly = new GameObject("Jelly", typeof(CircleCollider2D));
		Fire(() => EventManager.FirePlayerLand(new Collision2D(wall.collider2D, jelly.collider2D, Vector2.zero, Vector2.right)));
	}

	static void Reach(float height)
	{
		// Sets the run's reached height directly instead of moving the player; the tests expect
		// the HUD labels and later height adds to follow this value.
		Fire(() => SessionData.inst.heightReached = height);
	}

	static Transform Find(string path)
	{
		// Walks down one name at a time from the UI root, so paths such as
		// HUD/Score/Container/LblScore are relative to that root and every segment must exist.
		var t = Scene.uiRoot;
		foreach (var name in path.Split('/'))
			t = t.FindChild(name);
		return t;
	}

	static string Text(string path)
	{
		// Reads the UILabel on the found object; every on-screen text check in this class uses it.
		return Find(path).GetComponent<UILabel>().text;
	}

	static bool Shown(ScreenType type)
	{
		var screen = Scene.screens[type];
		// A screen counts as shown only when its object is active in the hierarchy and its hider
		// reports showing; either one alone is not enough.
		return screen.gameObject.activeInHierarchy && screen.uiHider.isShowing;
	}

	// J29
	[Fact]
	public void HeightScoreCountsMetresWithFiveMetreBonusAndAddsThemOnLanding()
	{
		StartRun();
		// 12.4 m should show a base of 12 whole metres and a +10 bonus for the two full 5 m steps.
		Reach(12.4f);
		Assert.Equal("12", Text("HUD/HeightScoreInfo/LblBase"));
		Assert.Equal("+10", Text("HUD/HeightScoreInfo/LblMult"));
		// Landing does not add at once. Nothing arrives within 0.6 s, and by 0.9 s there is a
		// single add of 22 = 12 + 10, with combo 2 for the step count.
		Land();
		EngineLoop.RunSeconds(0.6f);
		Assert.Empty(_adds);
		EngineLoop.RunSeconds(0.3f);
		Assert.Equal(new[] { "22 2 Jump" }, _adds);
	}

	[Fact]
	public void HeightScoreIsCollectedAtOnceOnPressAndCountsFromTheShortcutHeight()
	{
		StartRun();
		// 3.5 m gives 3 with no full 5 m step, so the combo is 0. Pressing the jelly collects this
		// at once, without waiting for a landing.
		Reach(3.5f);
		Fire(EventManager.FireJellyPressed);
		// After a shortcut to 50 m, heights count from 50, so reaching 53 m yields the same "3 0
		// Jump" add as the first press.
		Fire(() => EventManager.FireStartShortcut(50));
		Reach(53f);
		Fire(EventManager.FireJellyPressed);
		Assert.Equal(new[] { "3 0 Jump", "3 0 Jump" }, _adds);
		Assert.Equal(50, SessionData.inst.heightSkippedWithShortcut);
		// The shortcut also places the top marker at the shortcut height.
		Assert.Equal(50f, Scene.fastStartTop.transform.position.y);
	}

	[Fact]
	public void AScoreStillCountingIsDroppedWhenANewRunIsSetUp()
	{
		StartRun();
		bool allAdded = false;
		EventManager.onAllAddScoresComplete += () => allAdded = true;
		// A 40-point add counts up into the score over time, and part of it has arrived after 0.7
		// s.
		Fire(() => EventManager.FireAddScore(40, 0, ScoreType.Jump));
		EngineLoop.RunSeconds(0.7f);
		Assert.True(SessionData.inst.score > 0);
		// Setting up a new run in the middle of the count resets the score to 0 and drops the
		// rest. The score is still 0 a second later, and the all-adds-complete event is not
		// raised.
		World.StartRun();
		EngineLoop.RunSeconds(1f);
		Assert.Equal(0, SessionData.inst.score);
		Assert.False(allAdded);
	}

	// J30 (the pickup controller asks the player whether it rests)
	[Fact]
	public void GummyPickupsInOneFlightMultiplyFromTheThirdAndAreAddedOnLanding()
	{
		StartRun();
		// Four pickups in one flight show base 4 and x4, and the ComboA particle system under
		// PickupFx is playing.
		for (int i = 0; i < 4; i++)
			Fire(() => EventManager.FireJellyPickup(1, Vector2.zero));
		Assert.Equal("4", Text("HUD/PickupScoreInfo/LblBase"));
		Assert.Equal("x4", Text("HUD/PickupScoreInfo/LblMult"));
		Assert.True(GameObject.Find("PickupFx").transform.FindChild("ComboA").GetComponent<ParticleSystem>().isPlaying);
		// Landing adds 4 × 4 = 16 with combo 4 within 0.8 s.
		Land();
		EngineLoop.RunSeconds(0.8f);
		Assert.Equal(new[] { "16 4 Gummy" }, _adds);
	}

	[Fact]
	public void TwoPickupsAreNoComboAndAFriendGivesGummiesByTheFriendsLevel()
	{
		StartRun();
		// Friends level 2 sets how many gummies a friend pickup gives. With one friend and one
		// jelly pickup, the press adds 6 at combo 1, so two pickups leave the total unmultiplied.
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.Friends, 2));
		Fire(() => EventManager.FireFriendPickup(Vector2.zero, new ProfileData("7", "Ann", null, 0, 0)));
		Fire(() => EventManager.FireJellyPickup(1, Vector2.zero));
		Fire(EventManager.FireJellyPressed);
		Assert.Equal(new[] { "6 1 Gummy" }, _adds);
	}

	// J31, and J5: GameLogic from the game over to the result
	[Fact]
	public void GameOverTalliesTheScoreThenShowsTheResultAndSavesTheRecords()
	{
		StartRun();
		bool result = false;
		EventManager.onGameResult += () => result = true;
		Reach(7.2f);
		// Game over at 7.2 m switches the logic to its game-over state and adds the height score
		// at once: 7 + 5 = 12, with combo 1.
		Fire(() => EventManager.FireGameOver(KillType.GrowPlantLeft));
		Assert.Equal("GLGameOverState", FlowTests.LogicState());
		Assert.Equal(new[] { "12 1 Jump" }, _adds);
		// The score counts up. After 1 s it is partway (between 1 and 11) and the result event has
		// not fired. By 1.3 s it is 12, the result has fired, and both records are saved, with the
		// best height as whole metres (7).
		EngineLoop.RunSeconds(1f);
		Assert.False(result);
		Assert.InRange(SessionData.inst.score, 1, 11);
		EngineLoop.RunSeconds(0.3f);
		Assert.True(result);
		Assert.Equal(12, SessionData.inst.score);
		Assert.Equal(12, SaveManager.inst.highscore);
		Assert.Equal(7, SaveManager.inst.bestHeight);
		// Another 0.5 s moves the logic to the result state, with the result screen shown.
		EngineLoop.RunSeconds(0.5f);
		Assert.Equal("GLResultState", FlowTests.LogicState());
		Assert.True(Shown(ScreenType.Result));
	}

	[Fact]
	public void BounceShieldKillAndStickyLandingsAddTheirBonuses()
	{
		StartRun();
		// Two bounces are expected to produce one Bounce add of 2, and the shield hit one
		// ShieldKill add of 10.
		Fire(EventManager.FirePlayerBounce);
		Fire(EventManager.FirePlayerBounce);
		Land();
		Fire(() => EventManager.FireItemHit(KillType.Shield, 1f));
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.Sticky, 3));
		// With Sticky at level 3, the landing while the powerup runs adds a StickBonus of 5. The
		// landing after FirePowerupFinished adds nothing.
		Fire(() => EventManager.FirePowerupPickup(Vector2.zero, UpgradeType.Sticky, false));
		Land();
		Fire(() => EventManager.FirePowerupFinished(UpgradeType.Sticky));
		Land();
		Assert.Equal(new[] { "2 0 Bounce", "10 0 ShieldKill", "5 0 StickBonus" }, _adds);
		// After 1.5 s all three adds have counted into the score and its label: 2 + 10 + 5 = 17.
		EngineLoop.RunSeconds(1.5f);
		Assert.Equal(17, SessionData.inst.score);
		Assert.Equal("17", Text("HUD/Score/Container/LblScore"));
	}

	[Fact]
	public void AScoreBelowTheRecordsSavesNeither()
	{
		// The records are set above what this run reaches. The 7 m run scores 12, below 50, and 7
		// m is below 30, so neither record changes after the tally.
		Fire(() => { SaveManager.inst.highscore = 50; SaveManager.inst.bestHeight = 30; });
		StartRun();
		Reach(7f);
		Fire(() => EventManager.FireGameOver(KillType.Spike));
		EngineLoop.RunSeconds(1.5f);
		Assert.Equal(12, SessionData.inst.score);
		Assert.Equal(50, SaveManager.inst.highscore);
		Assert.Equal(30, SaveManager.inst.bestHeight);
	}

	// J32
	[Fact]
	public void ResultMovesTheRunsXpIntoTheSaveAndTheXpBarShowsTheLevel()
	{
		StartRun();
		// The run has collected 250 xp. The result event moves it into the save over time and
		// raises onXpCollectComplete within 3.5 s.
		Fire(() => SessionData.inst.xpCollected = 250);
		bool complete = false;
		EventManager.onXpCollectComplete += () => complete = true;
		Fire(EventManager.FireGameResult);
		EngineLoop.RunSeconds(3.5f);
		Assert.True(complete);
		Assert.Equal(0, SessionData.inst.xpCollected);
		// From level 0, 100 xp reach level 1, and the remaining 150 are kept toward the 200 that
		// the bar shows for the next level.
		Assert.Equal(1, SaveManager.inst.playerLevel);
		Assert.Equal(150, SaveManager.inst.xp);
		// Reaching level 1 should put Shield at unlocked level 0, which is the level the upgrades
		// test then shows and buys from.
		Assert.Equal(0, SaveManager.inst.GetUnlockedLevel(UpgradeType.Shield));
		Assert.Equal("1", Text("HUD/XpBar/Container/LblLvl"));
		Assert.Equal("150/200", Text("HUD/XpBar/Container/LblProgress"));
	}

	[Fact]
	public void XpLevelsUpAcrossLevelsAndPastLevelTenTurnsIntoGummy()
	{
		// Assigning xp levels up as it goes: 350 pays 100 for level 1 and 200 for level 2, leaving
		// 50.
		Fire(() => SaveManager.inst.xp = 350);
		Assert.Equal(2, SaveManager.inst.playerLevel);
		Assert.Equal(50, SaveManager.inst.xp);
		// Level 2 likewise puts FastStart at unlocked level 0, which the shortcut tests treat as
		// owned at its first height.
		Assert.Equal(0, SaveManager.inst.GetUnlockedLevel(UpgradeType.FastStart));
		// At level 10, xp no longer builds toward a level. Reaching 10 leaves xp at 0 with 100
		// gummy, and a further 30 xp becomes 30 gummy (100 → 130).
		Fire(() => { SaveManager.inst.playerLevel = 9; SaveManager.inst.xp = 2400; });
		Fire(() => SaveManager.inst.xp += 200);
		Assert.Equal(10, SaveManager.inst.playerLevel);
		Assert.Equal(0, SaveManager.inst.xp);
		Assert.Equal(100, SaveManager.inst.gummy);
		Fire(() => SaveManager.inst.xp += 30);
		Assert.Equal(130, SaveManager.inst.gummy);
	}

	// J33
	[Fact]
	public void MissionsShowCompleteDuringTheRunPayXpAndAreSwappedOnTheResult()
	{
		// The missions screen is opened before any run, to check the slot texts and mission 0's 50
		// xp reward.
		Fire(() => Scene.screenManager.ShowScreen(ScreenType.Missions));
		EngineLoop.RunSeconds(1.5f);
		Assert.Equal("get a score of 100", Text("HUD/Missions/Mission0/LblInfo"));
		Assert.Equal("50", Text("HUD/Missions/Mission0/LblXp"));
		Assert.Equal("go up 20m without collecting stuff", Text("HUD/Missions/Mission2/LblInfo"));
		Fire(() => Scene.screenManager.Hide());
		EngineLoop.RunSeconds(0.5f);

		StartRun();
		Mission completed = null;
		EventManager.onMissionComplete += m => completed = m;
		// A score of exactly 100 completes mission 0 at once. Within 1 s its 50 xp is in the run's
		// collected xp and its checkmark is on.
		Fire(() => SessionData.inst.score = 100);
		Assert.Same(Scene.missionManager.missions[0], completed);
		EngineLoop.RunSeconds(1f);
		Assert.Equal(50, SessionData.inst.xpCollected);
		Assert.True(Find("HUD/Missions/Mission0/Checkmark").gameObject.activeSelf);

		bool swapped = false;
		EventManager.onMissionSwapComplete += () => swapped = true;
		// On the result, slot 0 is given a new mission index saved in PlayerPrefs, while slot 1
		// keeps its index. After 4.5 s the swap is done, slot 0 shows the new text, and the 50 xp
		// has moved into the save.
		Fire(EventManager.FireGameResult);
		Assert.Equal(3, PlayerPrefs.GetInt("activeMission0"));
		Assert.Equal(1, PlayerPrefs.GetInt("activeMission1"));
		EngineLoop.RunSeconds(4.5f);
		Assert.True(swapped);
		Assert.Equal("activate a powerup", Scene.uiMissionManager.uiMissions[0].transform.FindChild("LblInfo").GetComponent<UILabel>().text);
		Assert.Equal(50, SaveManager.inst.xp);
	}

	[Fact]
	public void ACompletedMissionWithoutANewOneStaysInItsSlotThroughLaterSwaps()
	{
		StartRun();
		Fire(() => SessionData.inst.score = 100);
		var ui = Scene.uiMissionManager;
		// An empty list of new missions means no replacement, so the completed mission 0 stays in
		// slot 0 after this swap and after a second one.
		Fire(() => { ui.SetNewMissions(new List<Mission>()); ui.SwapMissions(); });
		EngineLoop.RunSeconds(1.5f);
		Assert.Same(Scene.missionManager.missions[0], ui.uiMissions[0].mission);
		Fire(ui.SwapMissions);
		EngineLoop.RunSeconds(1.5f);
		Assert.Same(Scene.missionManager.missions[0], ui.uiMissions[0].mission);
	}

	[Fact]
	public void AMissionCompletesOnlyWhenAllItsConditionsHoldAndThePauseScreenShowsTheirStatus()
	{
		var mission = Scene.missionManager.missions[1];
		StartRun();
		// Mission 1 needs both the 10 m climb and a Big Jump, so the height alone leaves it open.
		Reach(10f);
		Assert.False(mission.completed);
		Assert.Equal("go up 10m without collecting stuff and perform a \"Big Jump!\"", mission.GetText(false));
		// A Jump add at combo 0 and a Gummy add at combo 1 still leave it open; the Jump add at
		// combo 1 completes it.
		Fire(() => EventManager.FireAddScore(3, 0, ScoreType.Jump));
		Fire(() => EventManager.FireAddScore(3, 1, ScoreType.Gummy));
		Assert.False(mission.completed);
		Fire(() => EventManager.FireAddScore(6, 1, ScoreType.Jump));
		Assert.True(mission.completed);

		// Pausing shows the pause screen with the live mission status. Mission 2, a 20 m climb,
		// gets an appended note of the 10 m still to go, while mission 0 shows its plain text.
		Fire(() => Scene.hud.FindChild("PauseBtn").GetComponent<PauseBtn>().Pause());
		EngineLoop.RunSeconds(1.5f);
		Assert.True(Shown(ScreenType.Pause));
		Assert.Equal("go up 20m without collecting stuff [FE8E21][10m to go][-]", Text("HUD/Missions/Mission2/LblInfo"));
		Assert.Equal("get a score of 100", Text("HUD/Missions/Mission0/LblInfo"));
	}

	// J34
	[Fact]
	public void UpgradesScreenShowsTheUnlockedUpgradeAndBuyingSpendsGummyAndRaisesItsLevel()
	{
		// 100 xp reach level 1, which should make Shield the upgrade shown, and 300 gummy cover
		// its first price of 100.
		Fire(() => { SaveManager.inst.xp = 100; SaveManager.inst.gummy = 300; });
		UpgradeType changed = UpgradeType.None;
		EventManager.onUpgradeLevelChanged += (type, level) => changed = type;
		Fire(() => Scene.screenManager.ShowScreen(ScreenType.MainMenu));
		EngineLoop.RunSeconds(1f);
		// The screen is reached by clicking BtnUpgrades on the main menu. At Shield level 0, the
		// button for level 2 is disabled.
		Scene.Click(Scene.screenMainMenu.transform.FindChild("BtnUpgrades"));
		EngineLoop.RunSeconds(1f);
		Assert.True(Shown(ScreenType.Upgrades));
		Assert.Equal("SHIELD\ndestroys hazards [5s]", Text("ScreenManager/ScreenUpgrades/InfoContainer/LblUpgradeTitle"));
		Assert.Equal("shield takes 2 hits", Text("ScreenManager/ScreenUpgrades/InfoContainer/UpgradeEntry1"));
		Assert.Equal("100", Text("ScreenManager/ScreenUpgrades/InfoContainer/BtnUpgrade/Label"));
		Assert.Equal("0", Text("ScreenManager/ScreenUpgrades/BtnLvl1/LblUpgradeLvl"));
		Assert.Equal(UIButtonAdjustable.State.Disabled, Find("ScreenManager/ScreenUpgrades/BtnLvl2").GetComponent<UIButtonAdjustable>().state);

		// Buying spends 100 (300 → 200), raises Shield to level 1, raises onUpgradeLevelChanged
		// with Shield, and shows the next price of 250.
		Scene.Click(Find("ScreenManager/ScreenUpgrades/InfoContainer/BtnUpgrade"));
		Assert.Equal(200, SaveManager.inst.gummy);
		Assert.Equal(1, UpgradeManager.inst.GetUpgradeLevel(UpgradeType.Shield));
		Assert.Equal(UpgradeType.Shield, changed);
		Assert.Equal("1", Text("ScreenManager/ScreenUpgrades/BtnLvl1/LblUpgradeLvl"));
		Assert.Equal("250", Text("ScreenManager/ScreenUpgrades/InfoContainer/BtnUpgrade/Label"));
	}

	[Fact]
	public void TooLittleGummyDisablesTheBuyButtonAndBuysNothing()
	{
		// 99 gummy is one short of the 100 price. The buy button is disabled, and calling
		// BuyUpgrade directly also spends nothing and leaves the level at 0.
		Fire(() => { SaveManager.inst.xp = 100; SaveManager.inst.gummy = 99; });
		Fire(() => Scene.screenManager.ShowScreen(ScreenType.Upgrades));
		EngineLoop.RunSeconds(1f);
		Assert.Equal(UIButtonAdjustable.State.Disabled, Find("ScreenManager/ScreenUpgrades/InfoContainer/BtnUpgrade").GetComponent<UIButtonAdjustable>().state);
		Fire(() => UpgradeManager.inst.BuyUpgrade(UpgradeType.Shield));
		Assert.Equal(99, SaveManager.inst.gummy);
		Assert.Equal(0, UpgradeManager.inst.GetUpgradeLevel(UpgradeType.Shield));
	}

	[Fact]
	public void PowerupDurationsSlowDownAndShortcutHeightFollowTheUpgradeLevels()
	{
		var upgrades = UpgradeManager.inst;
		// Before any upgrade, powerups last 5 s, the slow-down is 0.5, and -1 means no shortcut.
		// These calls skip Fire and read each value right after its SetUnlockedLevel.
		Assert.Equal(5f, upgrades.GetPowerupDuration());
		Assert.Equal(0.5f, upgrades.slowDownTime);
		Assert.Equal(-1, upgrades.fastStartHeight);
		var durations = new List<float>();
		// UpgradeTime levels 0 to 3 give 6, 7, 8 and 10 s, so the last level adds 2 s instead of
		// 1.
		for (int level = 0; level < 4; level++)
		{
			SaveManager.inst.SetUnlockedLevel(UpgradeType.UpgradeTime, level);
			durations.Add(upgrades.GetPowerupDuration());
		}
		Assert.Equal(new[] { 6f, 7f, 8f, 10f }, durations);
		// Super at level 3 makes a super powerup last 15 s, and its title shows that duration.
		SaveManager.inst.SetUnlockedLevel(UpgradeType.Super, 3);
		Assert.Equal(15f, upgrades.GetPowerupDuration(true));
		Assert.Equal("SUPER\nall powerups at once [15s]", upgrades.GetUpgradeTitle(UpgradeType.Super));
		// JellyWall at level 2 sets the slow-down to 0.8. FastStart at level 1 puts the shortcut
		// at 50 m, and its next level costs 400.
		SaveManager.inst.SetUnlockedLevel(UpgradeType.JellyWall, 2);
		Assert.Equal(0.8f, upgrades.slowDownTime);
		SaveManager.inst.SetUnlockedLevel(UpgradeType.FastStart, 1);
		Assert.Equal(50, upgrades.fastStartHeight);
		Assert.Equal(400, upgrades.GetUpgradeCost(UpgradeType.FastStart));
	}

	[Fact]
	public void AnUpgradeAtItsLastLevelHasNoCost()
	{
		var upgrades = UpgradeManager.inst;
		// Shield at level 2 still has a next level, priced at 500. At level 3 the cost is -1,
		// meaning nothing is left to buy, as it is for FastStart at level 4.
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.Shield, 2));
		Assert.Equal(500, upgrades.GetUpgradeCost(UpgradeType.Shield));
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.Shield, 3));
		Assert.Equal(-1, upgrades.GetUpgradeCost(UpgradeType.Shield));
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.FastStart, 4));
		Assert.Equal(-1, upgrades.GetUpgradeCost(UpgradeType.FastStart));
	}

	[Fact]
	public void AShortcutLevelCanOnlyBeBoughtOnceItsHeightWasReached()
	{
		// 300 xp reach level 2, which brings FastStart. A best height of 60 m passes the 50 m
		// shortcut but not 100 m, so level 1 can be bought while level 2 shows as not yet reached.
		Fire(() => { SaveManager.inst.xp = 300; SaveManager.inst.gummy = 1000; SaveManager.inst.bestHeight = 60; });
		Fire(() => Scene.screenManager.ShowScreen(ScreenType.Upgrades));
		EngineLoop.RunSeconds(1f);
		var buy = Find("ScreenManager/ScreenUpgrades/InfoContainer/BtnUpgrade");
		Assert.Equal("shortcut to 50 m", Text("ScreenManager/ScreenUpgrades/InfoContainer/UpgradeEntry1"));
		Assert.Equal("100 m not yet reached", Text("ScreenManager/ScreenUpgrades/InfoContainer/UpgradeEntry2"));
		Assert.True(buy.gameObject.activeSelf);
		// Buying costs 200 (1000 → 800) and raises FastStart to 1. The buy button then hides,
		// because the 100 m level is still out of reach.
		Scene.Click(buy);
		Assert.Equal(800, SaveManager.inst.gummy);
		Assert.Equal(1, UpgradeManager.inst.GetUpgradeLevel(UpgradeType.FastStart));
		Assert.False(buy.gameObject.activeSelf);
	}

	// J35
	[Fact]
	public void TheShortcutPullsThePlayerInAndTakesItToTheShortcutHeight()
	{
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.FastStart, 1));
		StartRun();
		// With FastStart at level 1, the bottom shortcut is active and its sign reads 50.
		Assert.True(Scene.fastStartBottom.activeInHierarchy);
		Assert.Equal("50", Scene.fastStartBottom.transform.FindChild("Sign/Lbl").GetComponent<TextMesh>().text);
		Collider2D jelly = null;
		// The jelly is the player's child collider tagged Player; if several carry the tag, the
		// last one found is used.
		foreach (var c in Scene.player.GetComponentsInChildren<Collider2D>())
			if (c.CompareTag("Player"))
				jelly = c;
		var attract = Scene.fastStartBottom.transform.FindChild("AttractTrigger").gameObject;
		// Entering the attract trigger blows the jelly sideways with a wind of 30 toward the
		// shortcut, using the sign of the shortcut's x offset from the player.
		Fire(() => attract.SendMessage("OnTriggerEnter2D", jelly));
		Assert.Equal(30f * Mathf.Sign(Scene.fastStartBottom.transform.position.x - Scene.player.position.x), PlayerWindForce.inst.windForce.x);
		int shortcut = 0;
		EventManager.onStartShortcut += h => shortcut = h;
		var animate = Scene.fastStartBottom.transform.FindChild("AnimateTrigger").gameObject;
		// The animate trigger raises onStartShortcut with 50 and clears the wind. Within 3.5 s the
		// camera follows to about 50 m, the player is above 45 m, and the top shortcut is active.
		Fire(() => animate.SendMessage("OnTriggerEnter2D", jelly));
		Assert.Equal(50, shortcut);
		Assert.Equal(Vector2.zero, PlayerWindForce.inst.windForce);
		EngineLoop.RunSeconds(3.5f);
		Assert.InRange(GameCameraModel.inst.smoothFollowCamera.followTarget.position.y, 49f, 52f);
		Assert.True(Scene.player.position.y > 45f);
		Assert.True(Scene.fastStartTop.activeSelf);
	}

	// J35: a shortcut destroyed (as when a new scene replaces it) no longer hears the one taken in its place
	[Fact]
	public void AShortcutInPlaceOfADestroyedOneTakesTheJellyUp()
	{
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.FastStart, 0));
		StartRun();
		// A copy replaces the scene's shortcut. One frame lets Unity's deferred Destroy take
		// effect before the copy's trigger is entered.
		var shortcut = UnityEngine.Object.Instantiate(Scene.fastStartBottom);
		UnityEngine.Object.Destroy(Scene.fastStartBottom);
		EngineLoop.RunFrame();
		Collider2D jelly = null;
		foreach (var c in Scene.player.GetComponentsInChildren<Collider2D>())
			if (c.CompareTag("Player"))
				jelly = c;
		var animate = shortcut.transform.FindChild("AnimateTrigger").gameObject;
		Fire(() => animate.SendMessage("OnTriggerEnter2D", jelly));
		// Level 0 puts the shortcut at 25 m, so rising above 20 m shows that the copy's trigger
		// started it.
		EngineLoop.RunSeconds(3.5f);
		Assert.True(Scene.player.position.y > 20f);
	}

	[Fact]
	public void TheShortcutIsOnlyThereWhenOwnedAndItsSignShowsItsHeight()
	{
		// With no FastStart level, the bottom shortcut stays inactive after a game start. At level
		// 0 it is active with 25 on the sign's shadow label, and game cleanup hides it again.
		Fire(EventManager.FireStartGame);
		EngineLoop.RunSeconds(0.2f);
		Assert.False(Scene.fastStartBottom.activeSelf);
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.FastStart, 0));
		Fire(EventManager.FireStartGame);
		EngineLoop.RunSeconds(0.2f);
		Assert.True(Scene.fastStartBottom.activeSelf);
		Assert.Equal("25", Scene.fastStartBottom.transform.FindChild("Sign/LblShd").GetComponent<TextMesh>().text);
		Fire(EventManager.FireGameCleanup);
		Assert.False(Scene.fastStartBottom.activeSelf);
	}

	// J35 (the shortcut blows up as a rock does, with FxManager's effect)
	[Fact]
	public void APlantTouchingTheShortcutDestroysIt()
	{
		Fire(() => SaveManager.inst.SetUnlockedLevel(UpgradeType.FastStart, 0));
		StartRun();
		var hits = new List<KillType>();
		EventManager.onItemHit += (kill, value) => hits.Add(kill);
		// A collider tagged GrowPlantRight entering the shortcut raises onItemHit with that kill
		// type and switches the sprite to the solid-colour material at once.
		var plant = new GameObject("Plant", typeof(BoxCollider2D));
		plant.tag = "GrowPlantRight";
		Fire(() => Scene.fastStartBottom.SendMessage("OnTriggerEnter2D", plant.collider2D));
		Assert.Equal(new[] { KillType.GrowPlantRight }, hits);
		var sprite = Scene.fastStartBottom.GetComponentInChildren<SpriteRenderer>();
		Assert.Same(MaterialManager.inst.spritesSolidColor, sprite.sharedMaterial);
		// 0.2 s later the destroy component, the sprite and the animate trigger are all disabled,
		// so the shortcut can no longer be taken.
		EngineLoop.RunSeconds(0.2f);
		Assert.False(Scene.fastStartBottom.GetComponent<FastStartDestroy>().enabled);
		Assert.False(sprite.enabled);
		Assert.False(Scene.fastStartBottom.transform.FindChild("AnimateTrigger").GetComponent<Collider2D>().enabled);
	}

	// J36
	[Fact]
	public void ResultWidgetsShowTheRecordsTheLevelUpAndATipOnceTheMissionsAreSwapped()
	{
		// The records are 50 and 30, against a 7 m run that scores 12 and has 100 xp to collect.
		// While the result plays, the Play button is disabled.
		Fire(() => { SaveManager.inst.highscore = 50; SaveManager.inst.bestHeight = 30; });
		StartRun();
		Reach(7f);
		Fire(() => SessionData.inst.xpCollected = 100);
		Fire(() => EventManager.FireGameOver(KillType.Spike));
		EngineLoop.RunSeconds(1.5f);
		var buttons = Find("ScreenManager/ScreenResult/ResultButtons/Container");
		Assert.Equal(UIButtonAdjustable.State.Disabled, buttons.FindChild("BtnPlay").GetComponent<UIButtonAdjustable>().state);
		// After 3 more seconds the highscore note reads 50 − 12 = 38 and is shown. The height note
		// reads 30 − 7 = 23, but its container stays hidden.
		EngineLoop.RunSeconds(3f);
		Assert.Equal("38 pts to go!", Text("ScreenManager/ScreenResult/HighscoreInfo/Container/LblInfo"));
		Assert.True(Find("ScreenManager/ScreenResult/HighscoreInfo/Container").gameObject.activeSelf);
		Assert.Equal("23 m up to reach your record!", Text("ScreenManager/ScreenResult/HeightInfo/Container/LblInfo"));
		Assert.False(Find("ScreenManager/ScreenResult/HeightInfo/Container").gameObject.activeSelf);
		Assert.Equal("7 m", Text("HUD/HeightResult/Container/LblHeight"));
		Assert.Equal("12 pts", Text("HUD/Score/Container/LblScore"));
		// The level-up widget is shown, since 100 xp reach level 1.
		Assert.True(Find("ScreenManager/ScreenResult/ResultUpgrade/Container").gameObject.activeSelf);
		// Once the missions are swapped 1.5 s later, the tip appears, Play is enabled, and
		// Upgrades asks for attention.
		EngineLoop.RunSeconds(1.5f);
		Assert.Equal("[FDF68D]TIP:[-] tap the jelly while flying to collect your points at once", Text("ScreenManager/ScreenResult/EndgameTip"));
		Assert.Equal(UIButtonAdjustable.State.Normal, buttons.FindChild("BtnPlay").GetComponent<UIButtonAdjustable>().state);
		Assert.Equal(UIButtonAdjustable.State.Attention, buttons.FindChild("BtnUpgrades").GetComponent<UIButtonAdjustable>().state);
	}

	[Fact]
	public void ANewHighscoreBelowTheHeightRecordIsShownAsSuchAndTipsComeInTurn()
	{
		// A highscore of 10 is beaten by 12, while a best height of 8 is not beaten by 7. The
		// score therefore shows NEW HIGHSCORE!, and the height note of 8 − 7 = 1 is shown.
		Fire(() => { SaveManager.inst.highscore = 10; SaveManager.inst.bestHeight = 8; });
		// tipIndex is preset to pick the first tip. A mission swap complete then shows the
		// following tip, and game cleanup clears the text.
		PlayerPrefs.SetInt("tipIndex", 2);
		StartRun();
		Reach(7f);
		Fire(() => EventManager.FireGameOver(KillType.Spike));
		EngineLoop.RunSeconds(5f);
		Assert.Equal("NEW HIGHSCORE!", Text("ScreenManager/ScreenResult/HighscoreInfo/Container/LblInfo"));
		Assert.Equal("1 m up to reach your record!", Text("ScreenManager/ScreenResult/HeightInfo/Container/LblInfo"));
		Assert.True(Find("ScreenManager/ScreenResult/HeightInfo/Container").gameObject.activeSelf);
		var score = Find("HUD/Score/Container/LblScore").GetComponent<UILabel>();
		var height = Find("HUD/HeightResult/Container/LblHeight").GetComponent<UILabel>();
		// The new highscore colours the score label with the UIScore highscore colour, while the
		// height label stays white.
		Assert.Equal(score.color, Scene.hud.GetComponentInChildren<UIScore>().highscoreColorA);
		Assert.Equal(Color.white, height.color);
		Assert.Equal("[FDF68D]TIP:[-] tap the jelly while flying to collect your points at once", Text("ScreenManager/ScreenResult/EndgameTip"));
		Fire(EventManager.FireMissionSwapComplete);
		Assert.Equal("[FDF68D]TIP:[-] buy upgrades with your gummies", Text("ScreenManager/ScreenResult/EndgameTip"));
		Fire(EventManager.FireGameCleanup);
		Assert.Equal("", Text("ScreenManager/ScreenResult/EndgameTip"));
	}

	// J37
	[Fact]
	public void TutorialHandShowsAfterTheLaunchAndHidesOnTheFirstPress()
	{
		// A best height of 10 m allows the tutorial hand. It is still hidden 0.9 s after the run
		// starts and is shown by 1.1 s.
		Fire(() => SaveManager.inst.bestHeight = 10);
		var hand = Scene.tutorialHand.GetComponent<SpriteRenderer>();
		StartRun();
		EngineLoop.RunSeconds(0.9f);
		Assert.False(hand.enabled);
		EngineLoop.RunSeconds(0.2f);
		Assert.True(hand.enabled);
		EngineLoop.RunSeconds(0.5f);
		// Once shown, the hand moves away from its rest position (0.5, -1, 0). The first press
		// hides it and puts it back there.
		Assert.NotEqual(new Vector3(0.5f, -1f, 0f), Scene.tutorialHand.transform.localPosition);
		Fire(EventManager.FireJellyPressed);
		Assert.False(hand.enabled);
		Assert.Equal(new Vector3(0.5f, -1f, 0f), Scene.tutorialHand.transform.localPosition);
	}

	[Fact]
	public void TutorialHandStaysHiddenBelowTenMetresAndWhenPressedOrCleanedUpBeforeItShows()
	{
		var hand = Scene.tutorialHand.GetComponent<SpriteRenderer>();
		// Three runs each end with the hand hidden 1.5 s later: one with a best height of 9 m, one
		// with a press before the hand shows, and one with a game cleanup before it shows.
		Fire(() => SaveManager.inst.bestHeight = 9);
		StartRun();
		EngineLoop.RunSeconds(1.5f);
		Assert.False(hand.enabled);
		Fire(() => SaveManager.inst.bestHeight = 10);
		StartRun();
		Fire(EventManager.FireJellyPressed);
		EngineLoop.RunSeconds(1.5f);
		Assert.False(hand.enabled);
		StartRun();
		Fire(EventManager.FireGameCleanup);
		EngineLoop.RunSeconds(1.5f);
		Assert.False(hand.enabled);
	}
}
