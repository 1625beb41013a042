// The screens that ScreenManager moves in and out (MoveScreen.screenType).
// MainMenu is the default value: ScreenGift.SetSkipAction and ScreenFacebookLogin.nextScreen fall back to it.
public enum ScreenType
{
	MainMenu,
	Loading,
	FacebookLogin,
	Gift,
	Highscore,
	Settings,
	Upgrades,
	Missions,
	Pause,
	Result
}
