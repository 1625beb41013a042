/*
 * Registers the leaderboard manager and the analytics object under managers, then builds the
 * Highscore screen: a loading object, six entry rows, an info label and eleven buttons, plus a
 * main-menu button that opens it. The screen component is created and stored in screenManager
 * before any button names it as a target, and the whole method reads managers, screenManager,
 * screenMainMenu and connection, which must already be set when Online runs.
 */
using UnityEngine;

// The online part: the leaderboards (HighscoreManager and the Highscore screen with its six rows and eleven
// buttons) and the analytics listener. Facebook, Parse and the gift screen are in the core managers and screens.
public static partial class Scene
{
	public static ScreenHighscore screenHighscore;

	static partial void Online()
	{
		var highscores = Obj("HighscoreManager", managers).AddComponent<HighscoreManager>();
		// The two background colours HighscoreManager is given for ordinary and highlighted rows.
		highscores.clrBgRegular = Color.white;
		highscores.clrBgHighlight = Color.yellow;
		Obj("GameAnalyticsManager", managers, typeof(GameAnalyticsManager));

		var screen = AddScreen(ScreenType.Highscore);
		// With worldPositionStays false the screen keeps its local position, rotation and scale
		// under screenManager instead of being shifted to hold its old world pose.
		screen.transform.SetParent(screenManager.transform, false);
		screenHighscore = screen.AddComponent<ScreenHighscore>();
		screenManager.screenHighscore = screenHighscore;
		screenHighscore.goLoading = Obj("Loading", screen.transform);
		// The array length and the loop bound are both 6; raising one without the other leaves
		// null slots or throws IndexOutOfRangeException.
		screenHighscore.highscoreEntries = new HighscoreEntry[6];
		for (int i = 0; i < 6; i++)
		{
			var row = Obj("HighscoreEntry" + i, screen.transform, typeof(UI2DSprite));
			// The chained assignment stores the new HighscoreEntry in the array and in entry in
			// one step, so the fields set below land on the stored component.
			var entry = screenHighscore.highscoreEntries[i] = row.AddComponent<HighscoreEntry>();
			entry.uiTexture = Obj("Picture", row.transform).AddComponent<UITexture>();
			entry.lblPosition = Label(row.transform, "LblPosition");
			entry.lblName = Label(row.transform, "LblName");
			entry.lblScore = Label(row.transform, "LblScore");
			entry.playerBorder = Obj("PlayerBorder", row.transform).AddComponent<UI2DSprite>();
		}
		Obj("HighscoreInfo", screen.transform, typeof(UILabel), typeof(HighscoreInfo));

		var t = screen.transform;
		// Each handler is named by a string, so the compiler cannot check it; renaming
		// ShowFriends, ShowTop or the other methods silently unhooks their buttons.
		screenHighscore.btnBack = Button(t, "BtnBack", screenManager, "ShowScreen", ScreenType.MainMenu);
		screenHighscore.btnInvite = Button(t, "BtnInvite", screenMainMenu, "Invite");
		screenHighscore.btnFacebook = Button(t, "BtnFacebook", connection, "Login");
		screenHighscore.btnFriends = Button(t, "BtnFriends", screenHighscore, "ShowFriends");
		screenHighscore.btnWorld = Button(t, "BtnWorld", screenHighscore, "ShowGlobal");
		screenHighscore.btnHeight = Button(t, "BtnHeight", screenHighscore, "ShowHeight");
		screenHighscore.btnScore = Button(t, "BtnScore", screenHighscore, "ShowScore");
		screenHighscore.btnTop = Button(t, "BtnTop", screenHighscore, "ShowTop");
		screenHighscore.btnUp = Button(t, "BtnUp", screenHighscore, "ShowUp");
		screenHighscore.btnDown = Button(t, "BtnDown", screenHighscore, "ShowDown");
		screenHighscore.btnFocus = Button(t, "BtnFocus", screenHighscore, "ShowFocusedOnPlayer");

		Button(screenMainMenu.transform, "BtnHighscore", screenManager, "ShowScreen", ScreenType.Highscore);
	}
}
