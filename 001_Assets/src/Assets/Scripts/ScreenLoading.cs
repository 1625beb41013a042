/*
 * Restarts the loading tween, waits ten frames, then asks the Facebook manager to initialise. It
 * moves to the main menu on the first connection result, whether that result succeeded or not.
 */
using UnityEngine;
using System.Collections;

public class ScreenLoading : MonoBehaviour {
	void Awake () {
	}
	
	void OnEnable () {
		EventManager.onConnectionComplete += OnConnectionComplete;
	}

	void OnDisable () {
		EventManager.onConnectionComplete -= OnConnectionComplete;
	}

	void Start () {
		UITweener tweener = transform.FindChild("Loading").GetComponent<UITweener>();
		tweener.enabled = false;
		tweener.enabled = true;
		StartCoroutine("InitFacebookCR");
	}

	void OnConnectionComplete (bool success) {
		// Unsubscribing here keeps a second result from showing the main menu again.
		EventManager.onConnectionComplete -= OnConnectionComplete;
		EventManager.FireMainMenu();
		Singleton<ScreenManager>.inst.ShowScreen(ScreenType.MainMenu);
	}

	IEnumerator InitFacebookCR () {
		for (int i = 0; i < 10; i++) {
			yield return null;
		}
		Singleton<FacebookManager>.inst.Init();
	}
}
