/*
 * Exercises the game's online features from start-up onwards: the highscore screen both offline
 * and signed in to Facebook, paging through it, gummy gifts exchanged as Parse objects, progress
 * synced between PlayerPrefs and the Parse user, and the analytics events. Each test first seeds
 * PlayerPrefs, the Facebook test user or Parse records, and only then calls Build and Connect, so
 * that start-up and sign-in read that data. It then drives the scene with clicks and EngineLoop
 * frames. Rows flattens the visible highscore rows into one string, so a single assertion checks a
 * whole page.
 */
using System;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The online part (J38-J41): leaderboards, gifts, backend sync and analytics, on the FB and Parse stand-ins.
public class OnlineTests
{
	public OnlineTests()
	{
		// xUnit builds a new instance for every test, so each test starts from a reset world.
		World.Fresh();
	}

	// Start-up to the main menu (signed in when the test set a user first).
	static void Build()
	{
		Scene.Build();
		World.ToMainMenu();
	}

	static void Connect()
	{
		// Init runs inside the engine loop, and the ten frames after it let sign-in and the loads
		// that follow it finish before anything is asserted.
		EngineLoop.Run(() => FacebookManager.inst.Init());
		EngineLoop.RunFrames(10);
	}

	static void ShowHighscores()
	{
		Scene.Click(Scene.screenMainMenu.transform.FindChild("BtnHighscore"));
		EngineLoop.RunSeconds(1);
	}

	static void Tap(UIButtonAdjustable button)
	{
		Scene.Click(button);
		EngineLoop.RunFrames(10);
	}

	static string Rows()
	{
		// Each active row becomes "position name score", plus " *" when its player border is on,
		// so "2 Player 150 m *" marks the local player's row; rows are joined by ", ".
		return string.Join(", ", Scene.screenHighscore.highscoreEntries.Where(e => e.gameObject.activeSelf)
			.Select(e => e.lblPosition.text + " " + e.lblName.text + " " + e.lblScore.text + (e.playerBorder.enabled ? " *" : "")));
	}

	// A player who signed up before: their Parse user, linked to their Facebook id.
	static void StoreUser(string facebookId, int bestHeight, int highscore)
	{
		// Logging in with the id makes or fetches the Parse user, which is then given its records;
		// LogOut afterwards means the game starts with no Parse session of its own.
		var user = ParseFacebookUtils.LogInAsync(facebookId, "token", DateTime.UtcNow.AddDays(1)).Result;
		user["facebookId"] = facebookId;
		user["bestHeight"] = bestHeight;
		user["highscore"] = highscore;
		user.SaveAsync().Wait();
		ParseUser.LogOut();
	}

	static void SignInWithFriends()
	{
		// Ann (id 10) is the local player, with seven friends whose ids run from 11 to 17.
		FB.SetTestUser("10", "Ann", ("11", "Bob"), ("12", "Cat"), ("13", "Dan"), ("14", "Eve"), ("15", "Fay"), ("16", "Gus"), ("17", "Hal"));
		int[] heights = { 300, 250, 180, 90, 60, 40 };
		// The loop stores ids 11 to 16, with highscore = 1000 - height: Bob gets 300 m and 700,
		// Gus gets 40 m and 960; Hal (17) gets no Parse user.
		for (int i = 0; i < heights.Length; i++)
			StoreUser((11 + i).ToString(), heights[i], 1000 - heights[i]);
		// The local player ranks below every stored friend by height but above most of them by
		// score.
		PlayerPrefs.SetInt("bestHeight", 20);
		PlayerPrefs.SetInt("highscore", 900);
	}

	static ParseUser StoredUser(string facebookId)
	{
		return ParseUser.Query.WhereEqualTo("facebookId", facebookId).FirstAsync().Result;
	}

	[Fact]
	public void HighscoreScreenOfflineListsTheDefaultProfilesWithTheHint()
	{
		PlayerPrefs.SetInt("bestHeight", 150);
		PlayerPrefs.SetInt("highscore", 600);
		Build();
		ShowHighscores();
		var screen = Scene.screenHighscore;

		// Offline, the default profiles Spiker (200 m) and Gummy (100 m) are merged with the local
		// 150 m.
		Assert.Equal("1 Spiker 200 m, 2 Player 150 m *, 3 Gummy 100 m", Rows());
		Assert.Equal("spiker", screen.highscoreEntries[0].uiTexture.mainTexture.name);
		var hint = screen.GetComponentInChildren<HighscoreInfo>().GetComponent<UILabel>();
		Assert.True(hint.enabled);
		Assert.Equal("not logged in to facebook\nlogin to see highscores", hint.text);
		Assert.True(screen.btnFacebook.gameObject.activeSelf);

		Tap(screen.btnScore);
		// By score the player's 600 beats Spiker's 500 and Gummy's 250; the world view offline
		// holds only the player.
		Assert.Equal("1 Player 600 *, 2 Spiker 500, 3 Gummy 250", Rows());
		Tap(screen.btnWorld);
		Assert.Equal("1 Player 600 *", Rows());
	}

	[Fact]
	public void TheFriendsListFocusedOnThePlayerIsLoadedOnce()
	{
		Build();
		int lists = 0;
		// Counting ready lists shows that opening the screen loads exactly one list, and switching
		// mode loads exactly one more.
		ProfileManager.onTopListReady += (start, total, profiles, byHeight) => lists++;
		ShowHighscores();
		Assert.Equal(1, lists);
		Tap(Scene.screenHighscore.btnScore);
		Assert.Equal(2, lists);
	}

	[Fact]
	public void HighscoreScreenListsFriendsAndTheWorldFromTheBackend()
	{
		SignInWithFriends();
		StoreUser("99", 500, 100);
		Build();
		Connect();
		ShowHighscores();
		var screen = Scene.screenHighscore;

		// Hal has never played (no Parse user): left out; Gummy and Spiker stay; focused on the player at 9 of 9
		Assert.Equal("4 Dan 180 m, 5 Gummy 100 m, 6 Eve 90 m, 7 Fay 60 m, 8 Gus 40 m, 9 Ann 20 m *", Rows());
		Assert.Equal("13 picture", screen.highscoreEntries[0].uiTexture.mainTexture.name);
		Assert.False(screen.GetComponentInChildren<HighscoreInfo>().GetComponent<UILabel>().enabled);
		Assert.True(screen.btnInvite.gameObject.activeSelf);

		// the world by height: everyone on Parse, the player 8th of 8, names asked from Facebook
		Tap(screen.btnWorld);
		// The world holds all seven Parse users: 99 at 500 m, then Bob to Gus, then Ann, which
		// makes Ann eighth; the page focused on her shows ranks 3 to 8.
		Assert.Equal("3 Cat 250 m, 4 Dan 180 m, 5 Eve 90 m, 6 Fay 60 m, 7 Gus 40 m, 8 Ann 20 m *", Rows());
		Tap(screen.btnTop);
		// User 99 has no Facebook name, so its name is empty and the row reads with two spaces.
		Assert.Equal("1  500 m, 2 Bob 300 m, 3 Cat 250 m, 4 Dan 180 m, 5 Eve 90 m, 6 Fay 60 m", Rows());
		Tap(screen.btnScore);
		// Scores are 1000 minus height, so Gus (40 m) leads with 960, then Fay 940 and Eve 910,
		// above Ann's local 900.
		Assert.Equal("1 Gus 960, 2 Fay 940, 3 Eve 910, 4 Ann 900 *, 5 Dan 820, 6 Cat 750", Rows());
	}

	[Fact]
	public void HighscorePagingStopsAtTheEndsOfTheList()
	{
		SignInWithFriends();
		Build();
		Connect();
		ShowHighscores();
		var screen = Scene.screenHighscore;
		// The friends list has 9 rows and each page shows 6, so focusing on Ann (9th) shows rows 4
		// to 9; each Up or Down step moves the page by one row.
		var disabled = UIButtonAdjustable.State.Disabled;

		// at the bottom: down and focus are off, top and up on
		Assert.Equal(disabled, screen.btnDown.state);
		Assert.Equal(disabled, screen.btnFocus.state);
		Assert.NotEqual(disabled, screen.btnTop.state);
		Tap(screen.btnUp);
		Assert.StartsWith("3 Spiker 200 m,", Rows());
		Assert.NotEqual(disabled, screen.btnDown.state);
		Assert.NotEqual(disabled, screen.btnFocus.state);

		Tap(screen.btnTop);
		Assert.Equal("1 Bob 300 m, 2 Cat 250 m, 3 Spiker 200 m, 4 Dan 180 m, 5 Gummy 100 m, 6 Eve 90 m", Rows());
		Assert.Equal(disabled, screen.btnTop.state);
		Assert.Equal(disabled, screen.btnUp.state);
		Tap(screen.btnDown);
		Assert.StartsWith("2 Cat 250 m,", Rows());
		Tap(screen.btnFocus);
		Assert.EndsWith("9 Ann 20 m *", Rows());
	}

	[Fact]
	public void GiftsFromFriendsAreCollectedIntoGummyAndGivenBack()
	{
		SignInWithFriends();
		// With the Friends upgrade at level 0 and 30 gummy, the gifts of 5 and 7 add up to 12, and
		// collecting them gives 42.
		PlayerPrefs.SetInt("upgradeLevel" + (int)UpgradeType.Friends, 0);
		PlayerPrefs.SetInt("gummy", 30);
		foreach (var from in new[] { ("11", 5), ("12", 7) })
		{
			var gift = new ParseObject("GummyGift");
			gift["from"] = from.Item1;
			gift["to"] = "10";
			gift["amount"] = from.Item2;
			gift.SaveAsync().Wait();
		}
		Build();
		Connect();

		// fetched and taken off the server: Play shows them on the Gift screen first (J3)
		Assert.Equal(12, ProfileManager.inst.giftAmount);
		// Fetched gifts are deleted from the server, so a second start-up cannot pay them out
		// again.
		Assert.Empty(ParseObject.GetQuery("GummyGift").FindAsync().Result);
		Scene.Click(Scene.screenMainMenu.btnPlay);
		EngineLoop.RunSeconds(1);
		Assert.True(World.Shown(ScreenType.Gift));
		var screen = Scene.screenManager.screenGift;
		Assert.Equal("Your friends collected\n[FE8E21]12[-] gummy for you!", screen.lblInfo.text);
		Assert.Equal(new[] { "5", "7" }, screen.lblAmounts.Where(l => l.transform.parent.gameObject.activeSelf).Select(l => l.text));

		Scene.Click(screen.goBtnCollect.GetComponent<UIButtonAdjustable>());
		EngineLoop.RunSeconds(2);
		Assert.Equal(42, SaveManager.inst.gummy);
		Assert.Equal(0, ProfileManager.inst.giftAmount);
		Assert.Contains(("Gift:Receive", (float?)12), GA.Events);
		Assert.NotEqual("GLMainMenuState", FlowTests.LogicState());

		// a friend picked up in a run gets a gift at the run's end; a second one adds to it
		var friend = ProfileManager.inst.GetFriendForPickup();
		for (int run = 1; run <= 2; run++)
		{
			ProfileManager.inst.GiftFriend(friend, 2);
			EngineLoop.Run(() => ProfileManager.inst.GiftFriendsToServer());
			EngineLoop.RunFrames(2);
			// Single() proves that a second gift to the same friend adds to the existing record
			// (2, then 4) rather than creating a new one.
			var pushed = ParseObject.GetQuery("GummyGift").WhereEqualTo("from", "10").WhereEqualTo("to", friend.facebookId).FindAsync().Result.Single();
			Assert.Equal(2 * run, pushed.Get<int>("amount"));
		}
	}

	[Fact]
	public void ProgressIsStoredOnParseAndLoadedBackForAReturningPlayer()
	{
		FB.SetTestUser("10", "Ann");
		var progress = new[] { ("bestHeight", 150), ("highscore", 600), ("playerLevel", 2), ("xp", 30), ("gummy", 400), ("activeMission0", 4), ("activeMission1", 5), ("activeMission2", 6), ("upgradeLevel2", 1) };
		foreach (var p in progress)
			PlayerPrefs.SetInt(p.Item1, p.Item2);
		Build();
		Connect();

		// a new Parse user gets this device's progress
		var user = StoredUser("10");
		// Local activeMission keys are stored as mission0 to mission2, and an upgrade never set on
		// the device (upgradeLevel4) is stored as -1.
		Assert.Equal(new[] { 150, 600, 2, 30, 400, 4, 5, 6, 1, -1 }, new[] { "bestHeight", "highscore", "playerLevel", "xp", "gummy", "mission0", "mission1", "mission2", "upgradeLevel2", "upgradeLevel4" }.Select(k => user.Get<int>(k)));
		Assert.Equal("10", SaveManager.inst.linkedFacebookId);

		// on a wiped device the returning player's progress comes back
		EngineLoop.Run(() => Scene.connection.Logout());
		// DeleteAll stands for a wiped device; reading with the default -9 proves every key was
		// restored, not merely absent.
		PlayerPrefs.DeleteAll();
		Connect();
		Assert.True(Scene.connection.isConnected);
		foreach (var p in progress)
			Assert.Equal(p.Item2, PlayerPrefs.GetInt(p.Item1, -9));

		// a device linked to another account takes the server's records even when its own are better
		EngineLoop.Run(() => Scene.connection.Logout());
		// With another account linked, the local 900 m is replaced by the server's 150, and the
		// server keeps 150.
		PlayerPrefs.SetString("linkedFacebookId", "20");
		PlayerPrefs.SetInt("bestHeight", 900);
		Connect();
		Assert.Equal(150, SaveManager.inst.bestHeight);
		Assert.Equal(150, StoredUser("10").Get<int>("bestHeight"));
	}

	[Fact]
	public void RefusedSignInLeavesThePlayerOfflineUntilTheFacebookButton()
	{
		// No Facebook test user is set before Connect, so sign-in is refused and no Parse user is
		// created.
		PlayerPrefs.SetInt("bestHeight", 20);
		Build();
		Connect();
		Assert.False(Scene.connection.isConnected);
		Assert.False(Scene.connection.isConnecting);
		Assert.Empty(ParseUser.Query.FindAsync().Result);

		ShowHighscores();
		FB.SetTestUser("10", "Ann", ("11", "Bob"));
		StoreUser("11", 300, 700);
		Tap(Scene.screenHighscore.btnFacebook);
		Assert.True(Scene.connection.isConnected);
		Assert.Equal("1 Bob 300 m, 2 Spiker 200 m, 3 Gummy 100 m, 4 Ann 20 m *", Rows());
	}

	[Fact]
	public void AnalyticsSendsTheGamesDesignEvents()
	{
		Build();
		// A shield-kill mission needing one kill is completed by the single shield item hit below.
		var mission = Scene.Obj("Mission", null, typeof(Mission)).AddComponent<MissionConditionShieldKill>();
		mission.amount = 1;
		EngineLoop.Run(() =>
		{
			mission.GetComponent<Mission>().StartMission();
			EventManager.FirePowerupPickup(Vector2.zero, UpgradeType.Magnet, false);
			EventManager.FirePowerupPickup(Vector2.zero, UpgradeType.Shield, true);
			EventManager.FireItemHit(KillType.Shield, 0f);
			SaveManager.inst.SetUnlockedLevel(UpgradeType.Luck, 2);
			EventManager.FireStartShortcut(50);
			EventManager.FireGameOver(KillType.GrowPlantLeft);
			SaveManager.inst.xp += 120;
		});
		// The exact order is expected; only the Magnet pickup is reported as PowerupPickup, the
		// shortcut height is zero-padded to three digits and the level to two.
		Assert.Equal(new[] { "PowerupPickup:Magnet", "MissionComplete:destroy an enemy using the shield upgrade", "Upgrade:Luck:2", "ShortcutUsed:050", "Death:KilledBy:GrowPlantLeft", "Upgrade:Shield:0", "LevelUp:01" },
			GA.Events.Select(e => e.name).ToArray());
	}
}
