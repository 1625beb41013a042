/*
 * Owns every MoveScreen child and switches between them one at a time. Showing a new screen while
 * one is active hides the current one first and queues the new one, which is only activated when
 * the hide animation reports completion through OnMoveComplete. Static events announce the start
 * and end of every show and hide, and lastScreen records the most recently hidden screen.
 */
using UnityEngine;

public class ScreenManager : Singleton<ScreenManager> {
	public ScreenFade screenFade;
	public ScreenGift screenGift;
	public ScreenHighscore screenHighscore;
	public ScreenLoading screenLoading;
	public ScreenMainMenu screenMainMenu;

	public ScreenType defaultScreen = ScreenType.Loading;
	
	static public event System.Action<ScreenType> onShowStart = delegate {};
	static public event System.Action<ScreenType> onShowComplete = delegate {};
	static public event System.Action<ScreenType> onHideStart = delegate {};
	static public event System.Action<ScreenType> onHideComplete = delegate {};
	
	public ScreenType lastScreen { get; private set; }
	
	MoveScreen[] _moveScreens;
	MoveScreen _activeScreen;
	MoveScreen _nextScreen;
	
	protected ScreenManager () {}

	void Awake () {
		_moveScreens = GetComponentsInChildren<MoveScreen>();
		foreach (MoveScreen moveScreen in _moveScreens) {
			moveScreen.uiHider.onMoveComplete += OnMoveComplete;
			moveScreen.gameObject.SetActive(false);
		}
		
		_nextScreen = null;
		// A child whose screenType equals defaultScreen must exist, or this lookup returns null.
		_activeScreen = GetScreen(defaultScreen);
		_activeScreen.gameObject.SetActive(true);
	}
	
	public void ShowScreen (ScreenType screenType) {
		MoveScreen screen = GetScreen(screenType);
		if (_activeScreen != null) {
			// Calling again before the hide finishes replaces the queued screen, so the last
			// request wins.
			_nextScreen = screen;
			_activeScreen.uiHider.Hide();
			onHideStart(_activeScreen.screenType);
		} else {
			_activeScreen = screen;
			_activeScreen.gameObject.SetActive(true);
			_activeScreen.uiHider.Show();
			onShowStart(_activeScreen.screenType);
		}
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Unity maps the Android back button to Escape.
			EventManager.FireAndroidBack();
		}
	}

	public void Hide () {
		if (_activeScreen != null) {
			_activeScreen.uiHider.Hide();
			onHideStart(_activeScreen.screenType);
		}
	}
	
	void OnMoveComplete (bool isForward) {
		if (!isForward) {
			lastScreen = _activeScreen.screenType;
			onHideComplete(_activeScreen.screenType);
			_activeScreen.gameObject.SetActive(false);
			if (_nextScreen != null) {
				_activeScreen = _nextScreen;
				_nextScreen = null;
				_activeScreen.gameObject.SetActive(true);
				_activeScreen.uiHider.Show();
				onShowStart(_activeScreen.screenType);
			} else {
				// A plain Hide leaves nothing queued, so no screen is active until the next
				// ShowScreen.
				_activeScreen = null;
			}
		} else {
			onShowComplete(_activeScreen.screenType);
		}
	}

	MoveScreen GetScreen (ScreenType screenType) {
		for (int i = 0; i < _moveScreens.Length; i++) {
			if (_moveScreens[i].screenType == screenType) {
				return _moveScreens[i];
			}
		}
		return null;
	}
}
