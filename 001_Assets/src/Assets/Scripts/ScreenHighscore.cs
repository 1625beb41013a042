/*
 * Drives a leaderboard screen that pages through friends or global rankings, sorted by height or
 * by score. The filter and paging methods set the mode flags and _currentIndex, then call Show.
 * Show clears the rows, shows the loading indicator, disables navigation and asks a manager to
 * load. Rows are filled when ProfileManager.onTopListReady fires, and navigation is re-enabled
 * from the returned start index and total. While connecting, every button is disabled until the
 * connection completes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScreenHighscore : MonoBehaviour {
	public GameObject goLoading;
	public HighscoreEntry[] highscoreEntries;
	
	public UIButtonAdjustable btnBack;
	public UIButtonAdjustable btnInvite;
	public UIButtonAdjustable btnFacebook;
	public UIButtonAdjustable btnFriends;
	public UIButtonAdjustable btnWorld;
	public UIButtonAdjustable btnHeight;
	public UIButtonAdjustable btnScore;
	public UIButtonAdjustable btnTop;
	public UIButtonAdjustable btnUp;
	public UIButtonAdjustable btnDown;
	public UIButtonAdjustable btnFocus;

	HighscoreInfo _highscoreInfo;
	bool _isByHeight;
	bool _isByFriends;
	/// <summary>
	/// A value of -1 asks for the page around the player. Otherwise it is the zero-based rank shown
	/// first. OnTopListReady replaces it with the loaded start index.
	/// </summary>
	int _currentIndex;
	/// <summary>
	/// Total users reported by the last loaded list. ShowDown clamps against it and OnTopListReady
	/// uses it to enable Down.
	/// </summary>
	int _listCount;
	UIButtonAdjustable[] _allButtons;

	void Awake () {
		_highscoreInfo = GetComponentInChildren<HighscoreInfo>();
		// Collects every button among the children, so disabling during a connection also covers
		// Back and Facebook.
		_allButtons = GetComponentsInChildren<UIButtonAdjustable>();
	}
	
	void OnEnable () {
		_isByHeight = true;
		_isByFriends = true;

		UpdateSocialButtons(Singleton<ConnectionManager>.inst.isConnected);
		// If a connection is already in progress, all buttons stay disabled until
		// OnConnectionComplete.
		SetButtonsEnabled(!Singleton<ConnectionManager>.inst.isConnecting);
		DisableElements();
		EventManager.onStartConnecting += OnStartConnecting;
		EventManager.onConnectionComplete += OnConnectionComplete;
		ProfileManager.onTopListReady += OnTopListReady;
		// Each enable resets the screen to friends, by height, centred on the player.
		ShowFocusedOnPlayer();
	}

	void OnDisable () {
		EventManager.onStartConnecting -= OnStartConnecting;
		EventManager.onConnectionComplete -= OnConnectionComplete;
		ProfileManager.onTopListReady -= OnTopListReady;
	}

	void DisableElements () {
		_highscoreInfo.enabled = false;
		goLoading.SetActive(false);

		for (int i = 0; i < highscoreEntries.Length; i++) {
			highscoreEntries[i].gameObject.SetActive(false);
		}
	}

	void OnStartConnecting () {
		SetButtonsEnabled(false);
	}

	void OnConnectionComplete (bool success) {
		UpdateSocialButtons(success);
		SetButtonsEnabled(true);

		if (success) {
			ShowFocusedOnPlayer();
		}
	}

	public void ShowGlobal () {
		_isByFriends = false;
		ShowFocusedOnPlayer();
	}

	public void ShowFriends () {
		_isByFriends = true;
		ShowFocusedOnPlayer();
	}

	public void ShowHeight () {
		_isByHeight = true;
		ShowFocusedOnPlayer();
	}

	public void ShowScore () {
		_isByHeight = false;
		ShowFocusedOnPlayer();
	}

	public void ShowTop () {
		_currentIndex = 0;
		Show();
	}

	public void ShowUp () {
		_currentIndex = Mathf.Max(0, _currentIndex - 1);
		Show();
	}

	public void ShowDown () {
		// With _listCount 10 and index 9, Min(9, 10) keeps index 9. If no list has loaded yet,
		// _listCount is 0 and the result is -1, which Show treats as a player-focused request.
		_currentIndex = Mathf.Min(_listCount - 1, _currentIndex + 1);
		Show();
	}

	public void ShowFocusedOnPlayer () {
		// The friends branch loads the page around the player. The global branch passes -1 to
		// LoadGlobal unchanged.
		_currentIndex = -1;
		Show();
	}

	public void Show () {
		DisableElements();
		goLoading.SetActive(true);
		// These navigation buttons stay disabled until OnTopListReady decides which ones apply.
		btnTop.SetState(UIButtonAdjustable.State.Disabled);
		btnUp.SetState(UIButtonAdjustable.State.Disabled);
		btnFocus.SetState(UIButtonAdjustable.State.Disabled);
		btnDown.SetState(UIButtonAdjustable.State.Disabled);

		if (_isByFriends) {
			if (_currentIndex < 0) {
				Singleton<ProfileManager>.inst.LoadTopFriendsFocussedOnPlayer(_isByHeight);	
			} else {
				Singleton<ProfileManager>.inst.LoadTopFriendsFromIndex(_currentIndex, _isByHeight);
			}
		} else {
			Singleton<HighscoreManager>.inst.LoadGlobal(_currentIndex, _isByHeight);
		}
		UpdateFilterButtons();
	}

	void UpdateFilterButtons () {
		btnFriends.SetState((_isByFriends ? UIButtonAdjustable.State.Attention : UIButtonAdjustable.State.Normal));
		btnWorld.SetState((!_isByFriends ? UIButtonAdjustable.State.Attention : UIButtonAdjustable.State.Normal));
		btnHeight.SetState((_isByHeight ? UIButtonAdjustable.State.Attention : UIButtonAdjustable.State.Normal));
		btnScore.SetState((!_isByHeight ? UIButtonAdjustable.State.Attention : UIButtonAdjustable.State.Normal));
	}

	void OnTopListReady (int startIndex, int totalUsers, List<ProfileData> profiles, bool isBestHeight) {
		goLoading.SetActive(false);
		_highscoreInfo.enabled = true;

		// profiles.Count must not exceed highscoreEntries.Length. The rank is startIndex + i + 1,
		// so startIndex 4 shows ranks 5, 6 and so on.
		for (int i = 0; i < profiles.Count; i++) {
			highscoreEntries[i].gameObject.SetActive(true);
			highscoreEntries[i].Setup(new HighscoreData(profiles[i], (startIndex + i + 1), isBestHeight));
		}
		
		_currentIndex = startIndex;
		_listCount = totalUsers;

		if (_currentIndex > 0) {
			btnTop.SetState(UIButtonAdjustable.State.Normal);
			btnUp.SetState(UIButtonAdjustable.State.Normal);
		}

		// This assumes a page of six rows. With startIndex 4 and 10 users, 10 < 10 is false, so
		// Down stays disabled.
		if (_currentIndex + 6 < _listCount) {
			btnDown.SetState(UIButtonAdjustable.State.Normal);
		}

		// Focus is offered only when the player's facebookId is not among the loaded rows.
		bool isFocussedOnPlayer = false;
		foreach (ProfileData profile in profiles) {
			if (profile.facebookId.Equals(Singleton<ProfileManager>.inst.playerProfile.facebookId)) {
				isFocussedOnPlayer = true;
				break;
			}
		}
		if (!isFocussedOnPlayer) {
			btnFocus.SetState(UIButtonAdjustable.State.Normal);
		}
	}
	
	void UpdateSocialButtons (bool isConnected) {
		btnFacebook.gameObject.SetActive(!isConnected);
		btnInvite.gameObject.SetActive(isConnected);
	}
	
	void SetButtonsEnabled (bool isEnabled) {
		if (!isEnabled) {
			for (int i = 0; i < _allButtons.Length; i++) {
				_allButtons[i].SetState(UIButtonAdjustable.State.Disabled);
			}
		} else {
			btnBack.SetState(UIButtonAdjustable.State.Normal);
			// Invite is visible only when connected, and then it gets the Attention state.
			if (btnInvite.gameObject.activeSelf) {
				btnInvite.SetState(UIButtonAdjustable.State.Attention);
			} else {
				btnInvite.SetState(UIButtonAdjustable.State.Normal);
			}
			btnFacebook.SetState(UIButtonAdjustable.State.Normal);
			// Filter buttons are restored from the mode flags. Navigation buttons are left for
			// OnTopListReady to set.
			UpdateFilterButtons();
		}
	}
}
