/*
 * Holds the current run's score, collected xp, height and duration, and raises static events when
 * score, xp or height actually change. Game events drive it: cleanup resets the values, and intro
 * start snapshots the saved records and starts a once-per-second duration counter. Game over
 * stores the kill type and stops the counter.
 */
using UnityEngine;
using System;
using System.Collections;

public class SessionData : Singleton<SessionData> 
{
	public static event Action<int> onScoreChanged = delegate {};
	public static event Action<int> onXpCollectedChanged = delegate {};
	public static event Action<float> onHeightReached = delegate {};

	[HideInInspector] public KillType killType;
	[HideInInspector] public int lastHighscore;
	[HideInInspector] public int lastBestHeight;
	[HideInInspector] public int heightSkippedWithShortcut;

	int _score;
	int _xpCollected;
	float _heightReached;
	
	#region singleton
	protected SessionData () {}
	#endregion
	
	#region properties
	public bool isNewHighscore { get { return score > lastHighscore; } }
	/// <summary>
	/// Compares the floored height, so 12.9 counts as 12 and is not new against a best of 12.
	/// </summary>
	public bool isNewBestHeight { get { return iHeightReached > lastBestHeight; } }
	
	public int score {
		get { return _score; }
		set { if(value == _score) return; _score = value; FireScoreChanged(_score); }
	}
	public int xpCollected {
		get { return _xpCollected; }
		set { if(value == _xpCollected) return; _xpCollected = value; FireXpCollectedChanged(_xpCollected); }
	}
	public float heightReached {
		get { return _heightReached; }
		set { if(value == _heightReached) return; _heightReached = value; FireHeightReached(_heightReached); }
	}
	
	public int iHeightReached { get { return Mathf.FloorToInt(_heightReached); } }
	public int sessionDuration { get; private set; }
	#endregion
	
	void OnEnable()
	{
		EventManager.onGameCleanup += OnGameCleanup;
		EventManager.onIntroStart += OnIntroStart;
		EventManager.onGameOver += OnGameOver;
	}
	
	void OnDisable()
	{
		EventManager.onGameCleanup -= OnGameCleanup;
		EventManager.onIntroStart -= OnIntroStart;
		EventManager.onGameOver -= OnGameOver;
		
		StopCoroutine("SessionDurationCR");
	}
	
	#region private
	/// <summary>
	/// Records are snapshotted here, so the isNew checks compare against values saved before this
	/// run.
	/// </summary>
	private void OnIntroStart()
	{
		lastHighscore = Singleton<SaveManager>.inst.highscore;
		lastBestHeight = Singleton<SaveManager>.inst.bestHeight;
		heightSkippedWithShortcut = 0;
		StartCoroutine("SessionDurationCR");
	}

	private void OnGameOver(KillType killType)
	{
		this.killType = killType;
		StopCoroutine("SessionDurationCR");
	}
	
	private void OnGameCleanup()
	{
		heightReached = 0;
		// Because the setters ignore equal values, -1 makes a later set to 0 still raise
		// onScoreChanged. With the last records at -1 until the intro snapshot, any score of 0 or
		// more counts as new.
		score = -1;
		xpCollected = 0;
		sessionDuration = 0;
		lastHighscore = -1;
		lastBestHeight = -1;
	}

	private static void FireScoreChanged(int amount)
	{
		onScoreChanged(amount);
	}
	
	private static void FireXpCollectedChanged(int amount)
	{
		onXpCollectedChanged(amount);
	}
	
	private static void FireHeightReached(float amount)
	{
		onHeightReached(amount);
	}
	#endregion
	
	#region coroutines
	private IEnumerator SessionDurationCR()
	{
		while(true) {
			yield return new WaitForSeconds(1);
			sessionDuration++;
		}
	}
	#endregion
}
