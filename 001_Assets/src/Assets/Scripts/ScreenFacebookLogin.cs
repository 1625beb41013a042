/*
 * Drives the Facebook connect screen from connection events. Starting a connection shows the
 * spinner and locks every child button, and a failure unlocks them. A success waits one second
 * before moving on to the static nextScreen, which callers set before showing this screen.
 */
using UnityEngine;
using System.Collections;

public class ScreenFacebookLogin : MonoBehaviour {
	public static ScreenType nextScreen;

	public UIButtonAdjustable btnConnect;
	public UILabel lblStatus;
	public GameObject goLoading;

	UIButtonAdjustable[] _allButtons;

	void ProgressToNextScreen () {
		// FacebookLogin as a destination means no target was set, so it falls back to whichever
		// screen was hidden last.
		if (nextScreen == ScreenType.FacebookLogin) {
			nextScreen = Singleton<ScreenManager>.inst.lastScreen;
		}
		Singleton<ScreenManager>.inst.ShowScreen(nextScreen);
	}

	void Awake () {
		_allButtons = GetComponentsInChildren<UIButtonAdjustable>();
	}

	void OnEnable () {
		lblStatus.text = "NOT CONNECTED";
		goLoading.SetActive(false);
		SetButtonsEnabled(true);
		EventManager.onStartConnecting += OnStartConnecting;
		EventManager.onConnectionComplete += OnConnectionComplete;
		goLoading.SetActive(false);
	}

	void OnDisable () {
		EventManager.onStartConnecting -= OnStartConnecting;
		EventManager.onConnectionComplete -= OnConnectionComplete;
		// Stops a pending one-second transition if the screen is hidden before it fires.
		StopCoroutine("ConnectionCompleteCR");
	}

	void OnStartConnecting () {
		lblStatus.text = "CONNECTING...";
		goLoading.SetActive(true);
		SetButtonsEnabled(false);
	}

	void OnConnectionComplete (bool success) {
		goLoading.SetActive(false);
		if (success) {
			lblStatus.text = "CONNECTED!";
			StartCoroutine("ConnectionCompleteCR");
		} else {
			lblStatus.text = "NOT CONNECTED";
			SetButtonsEnabled(true);
		}
	}

	void SetButtonsEnabled (bool isEnabled) {
		if (!isEnabled) {
			for (int i = 0; i < _allButtons.Length; i++) {
				_allButtons[i].SetState(UIButtonAdjustable.State.Disabled);
			}
		} else {
			for (int i = 0; i < _allButtons.Length; i++) {
				_allButtons[i].SetState(UIButtonAdjustable.State.Normal);
			}
			// Set after the loop so the connect button keeps the Attention highlight instead of
			// Normal.
			btnConnect.SetState(UIButtonAdjustable.State.Attention);
		}
	}

	IEnumerator ConnectionCompleteCR () {
		yield return new WaitForSeconds(1);
		ProgressToNextScreen();
	}
}
