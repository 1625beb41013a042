/*
 * Settings screen: toggles the saved audio setting and broadcasts the new value, and shows Login
 * or Logout depending on connection state. All child buttons lock while a connection is in
 * progress; when it completes they unlock and the social buttons are refreshed.
 */
using UnityEngine;

public class ScreenSettings : MonoBehaviour {
	public UIButtonAdjustable btnLogout;
	public UIButtonAdjustable btnLogin;

	UIButtonAdjustable[] _allButtons;

	void Awake () {
		_allButtons = GetComponentsInChildren<UIButtonAdjustable>();
	}

	void OnEnable () {
		UpdateSocialButtons(Singleton<ConnectionManager>.inst.isConnected);
		// Reads current state on enable because connection events fired while the screen was
		// hidden were not received.
		SetButtonsEnabled(!Singleton<ConnectionManager>.inst.isConnecting);
		EventManager.onStartConnecting += OnStartConnecting;
		EventManager.onConnectionComplete += OnConnectionComplete;
	}
	
	void OnDisable () {
		EventManager.onStartConnecting -= OnStartConnecting;
		EventManager.onConnectionComplete -= OnConnectionComplete;
	}

	public void ToggleAudio () {
		// Flips the stored flag first so listeners receive the value now in effect.
		Singleton<SaveManager>.inst.audioEnabled = !Singleton<SaveManager>.inst.audioEnabled;
		EventManager.FireAudioToggled(Singleton<SaveManager>.inst.audioEnabled);
	}

	void OnStartConnecting () {
		SetButtonsEnabled(false);
	}
	
	void OnConnectionComplete (bool success) {
		UpdateSocialButtons(success);
		SetButtonsEnabled(true);
	}
	
	void UpdateSocialButtons (bool isConnected) {
		btnLogin.gameObject.SetActive(!isConnected);
		btnLogout.gameObject.SetActive(isConnected);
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
		}
	}
}
