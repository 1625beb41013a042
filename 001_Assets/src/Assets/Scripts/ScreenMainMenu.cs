/*
 * Main menu buttons: Play routes to the gift screen, a one-time Facebook prompt or straight into
 * the game. The Facebook and Invite buttons swap with connection state, and all buttons lock while
 * a connection is in progress.
 */
using UnityEngine;

public class ScreenMainMenu : MonoBehaviour {
	public UIButtonAdjustable btnInvite;
	public UIButtonAdjustable btnFacebook;
	public UIButtonAdjustable btnPlay;
	
	UIButtonAdjustable[] _allButtons;

	void Awake () {
		_allButtons = GetComponentsInChildren<UIButtonAdjustable>();
	}
	
	void OnEnable () {
		UpdateSocialButtons(Singleton<ConnectionManager>.inst.isConnected);
		SetButtonsEnabled(!Singleton<ConnectionManager>.inst.isConnecting);
		EventManager.onStartConnecting += OnStartConnecting;
		EventManager.onConnectionComplete += OnConnectionComplete;
		EventManager.onAndroidBack += OnAndroidBack;
	}

	void OnDisable () {
		EventManager.onStartConnecting -= OnStartConnecting;
		EventManager.onConnectionComplete -= OnConnectionComplete;
		EventManager.onAndroidBack -= OnAndroidBack;
	}

	public void Play () {
		// Pending gifts take priority; the gift screen is told to start the game once it is done.
		if (Singleton<ProfileManager>.inst.giftAmount > 0) {
			Singleton<ScreenManager>.inst.screenGift.SetSkipAction(true);
			Singleton<ScreenManager>.inst.ShowScreen(ScreenType.Gift);
		} else if (Singleton<SaveManager>.inst.showFacebookOnPlay && !Singleton<ConnectionManager>.inst.isConnected) {
			// Cleared first so the login prompt appears on only one Play press; after login the
			// flow goes to the gift screen, which then starts the game.
			Singleton<SaveManager>.inst.showFacebookOnPlay = false;
			Singleton<ScreenManager>.inst.screenGift.SetSkipAction(true);
			ScreenFacebookLogin.nextScreen = ScreenType.Gift;
			Singleton<ScreenManager>.inst.ShowScreen(ScreenType.FacebookLogin);
		} else {
			Singleton<ScreenManager>.inst.Hide();
			EventManager.FireStartGame();
		}
	}

	public void Invite () {
		FB.AppRequest("Climb the cave with me!", title: "Cave Up");
	}

	void OnAndroidBack () {
		// Back on the main menu exits the application.
		Application.Quit();
	}
	
	void OnStartConnecting () {
		SetButtonsEnabled(false);
	}
	
	void OnConnectionComplete (bool success) {
		UpdateSocialButtons(success);
		SetButtonsEnabled(true);
	}

	void UpdateSocialButtons (bool isConnected) {
		btnFacebook.gameObject.SetActive(!isConnected);
		btnInvite.gameObject.SetActive(isConnected);
	}

	public void SetButtonsEnabled (bool isEnabled) {
		if (!isEnabled) {
			for (int i = 0; i < _allButtons.Length; i++) {
				_allButtons[i].SetState(UIButtonAdjustable.State.Disabled);
			}
		} else {
			for (int i = 0; i < _allButtons.Length; i++) {
				_allButtons[i].SetState(UIButtonAdjustable.State.Normal);
			}
			// Applied after the loop so Play keeps its Attention highlight.
			btnPlay.SetState(UIButtonAdjustable.State.Attention);
		}
	}
}
