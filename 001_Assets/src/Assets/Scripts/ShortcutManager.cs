/*
 * Shows two fast-start objects in response to game events: the bottom one when a game starts and
 * the FastStart upgrade level is zero or more, and the top one at the shortcut height when a
 * shortcut starts. Game cleanup hides both.
 */
using UnityEngine;

public class ShortcutManager : MonoBehaviour {

	public GameObject fastStartBottom;
	public GameObject fastStartTop;

	void Awake()
	{
		fastStartBottom.SetActive(false);
		fastStartTop.SetActive(false);

		EventManager.onGameCleanup += OnGameCleanup;
		EventManager.onStartGame += OnStartGame;
		EventManager.onStartShortcut += OnStartShortcut;
	}

	void OnDestroy()
	{
		EventManager.onGameCleanup -= OnGameCleanup;
		EventManager.onStartGame -= OnStartGame;
		EventManager.onStartShortcut -= OnStartShortcut;
	}

	void OnStartGame ()
	{
		int fastStartLevel = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.FastStart);
		if(fastStartLevel >= 0) {
			fastStartBottom.SetActive(true);
			fastStartBottom.GetComponent<FastStartDestroy>().enabled = true;
		}
	}
	
	void OnStartShortcut (int height)
	{
		// Records the skipped height in the session before the top marker is moved and shown.
		Singleton<SessionData>.inst.heightSkippedWithShortcut = height;
		fastStartTop.transform.SetY(height);
		fastStartTop.SetActive(true);
	}

	void OnGameCleanup ()
	{
		fastStartBottom.SetActive(false);
		fastStartTop.SetActive(false);
	}
}
