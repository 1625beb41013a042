/*
 * Pause screen buttons: Resume hides the screen, and Quit returns to the main menu.
 */
using UnityEngine;

public class ScreenPause : MonoBehaviour {
	public void Resume () {
		Singleton<ScreenManager>.inst.Hide();
		EventManager.FireResumeGame();
	}

	public void Quit () {
		EventManager.FirePauseQuit();
		EventManager.FireMainMenu();
		Singleton<ScreenManager>.inst.ShowScreen(ScreenType.MainMenu);
	}
}
