/*
 * Keeps player progress in PlayerPrefs behind properties, so every read and write goes straight to
 * stored keys. The gummy, xp and player level setters skip unchanged values and raise static
 * change events, and the record setters also forward to ProfileManager. On game-result and
 * pause-quit events it copies session records and passes progress to ParseManager, and it pushes
 * progress again on application quit.
 */
using System;
using UnityEngine;

public class SaveManager : Singleton<SaveManager> 
{
	public const int numMissions = 3;

	public static event Action<int> onGummyChanged = delegate {};
	public static event Action<int> onXpChanged = delegate {};
    public static event Action<int> onPlayerLevelChanged = delegate {};

	#region singleton
	protected SaveManager () {}
	#endregion

	#region properties

    public bool audioEnabled 
    { 
    	// Stored as 1 or 0; a missing key reads as 1, so audio starts enabled.
    	get 			{ return PlayerPrefs.GetInt ("audioEnabled", 1) == 1; }
    	set 			{ PlayerPrefs.SetInt ("audioEnabled", value == true ? 1 : 0); }
    }

	public bool showFacebookOnPlay
	{
		get 			{ return PlayerPrefs.GetInt ("showFacebookOnPlay", 1) == 1; }
		set 			{ PlayerPrefs.SetInt ("showFacebookOnPlay", value == true ? 1 : 0); }
	}

	public int bestHeight
	{ 
		get 			{ return PlayerPrefs.GetInt ("bestHeight", 0); }
		set 
		{
			PlayerPrefs.SetInt ("bestHeight", value); 
			// Unlike gummy, this setter has no equality check, so ProfileManager is told even when
			// the value is unchanged.
			Singleton<ProfileManager>.inst.SetBestHeight(value);
		}
	}

	public int highscore 
	{ 
		get 			{ return PlayerPrefs.GetInt ("highscore", 0); }
		set 
		{
			PlayerPrefs.SetInt ("highscore", value);
			Singleton<ProfileManager>.inst.SetHighscore(value);
		}
	}

    public int[] activeMissions
    {
    	get
    	{
    		// Each get builds a fresh array, so editing the returned array stores nothing until it
    		// is assigned back. A slot never saved defaults to its index, giving 0, 1, 2 on a
    		// fresh install.
    		int[] activeMissionIndices = new int[numMissions];
    		for(int i = 0; i < numMissions; i++)
				activeMissionIndices[i] = PlayerPrefs.GetInt ("activeMission" + i, i);
			return activeMissionIndices;
    	}
    	set
    	{
    		for(int i = 0; i < numMissions; i++)
				PlayerPrefs.SetInt ("activeMission" + i, value[i]);
    	}
    }

	public int gummy
	{
		get			{ return PlayerPrefs.GetInt ("gummy", 0); }
		set 
		{ 
			if(gummy == value) return;
			PlayerPrefs.SetInt ("gummy", value);
			FireGummyChanged(value);
		}
	}

	public int xp
	{
		get 			{ return PlayerPrefs.GetInt ("xp", 0); }
		set 
		{ 
			int currentXp = xp;
			if(currentXp == value) return;
			currentXp = value;
			// Spends xp on levels while below the cap of 10, so xpLevels needs indices 0 to 9, and
			// each playerLevel++ writes and fires its own event. Example with xpLevels starting
			// 100, 200 at level 0: setting 350 pays 100 to reach level 1, then 200 to reach level
			// 2, and stores 50.
			while(playerLevel <= 9 && currentXp >= Singleton<ExperienceManager>.inst.xpLevels[playerLevel]) {
				currentXp -= Singleton<ExperienceManager>.inst.xpLevels[playerLevel];
				playerLevel ++;
			}
			// At level 10 nothing more can be bought, so the remainder becomes gummy and xp is
			// stored as 0.
			if(playerLevel >= 10) {
				gummy += currentXp;
				currentXp = 0;
			}
			PlayerPrefs.SetInt ("xp", currentXp);
			FireXpChanged(currentXp);
		}
	}

	public int playerLevel
	{
		get 			{ return PlayerPrefs.GetInt ("playerLevel", 0); }
		set 
		{ 
			if(playerLevel == value) return;
			PlayerPrefs.SetInt ("playerLevel", value);
			FirePlayerLevelChanged(value);
		}
	}

	public string linkedFacebookId 
	{ 
		get 		{ return PlayerPrefs.GetString ("linkedFacebookId", null); }
		set 		{ if(linkedFacebookId == value) return; PlayerPrefs.SetString ("linkedFacebookId", value); }
	}

	#endregion

    #region public
	public int GetUnlockedLevel(UpgradeType upgradeType)
	{
		// -1 means no level has been stored for this upgrade.
		return PlayerPrefs.GetInt (GetKey (upgradeType), -1);
	}

	public void SetUnlockedLevel(UpgradeType upgradeType, int level)
	{
		PlayerPrefs.SetInt (GetKey (upgradeType), level);
		EventManager.FireUpgradeLevelChanged (upgradeType, level);
	}

	public void UpdateRecords(ProfileData profileData)
	{
		bestHeight = profileData.bestHeight;
		highscore = profileData.highscore;
	}
	#endregion

	#region private
	public string GetKey(UpgradeType upgradeType)
	{
		// The key is the enum's integer value appended; for example, value 2 gives
		// "upgradeLevel2".
		return "upgradeLevel" + (int)upgradeType;
	}

	private static void FireGummyChanged(int value)
	{
		onGummyChanged (value);
	}

	private static void FireXpChanged(int value)
	{
		onXpChanged (value);
	}

    private static void FirePlayerLevelChanged(int value)
    {
        onPlayerLevelChanged(value);
    }

    public int GetPlayerLevelAtXp(int xpAmount)
    {
        // Does the same walk as the xp setter, but from level 0 and without saving. With xpLevels
        // 100, 200, an amount of 350 gives level 2, and the result never exceeds 10.
        int playerLevel = 0;
        for(; playerLevel <= 9; playerLevel++) {
            if(xpAmount < Singleton<ExperienceManager>.inst.xpLevels[playerLevel])
                break;
            else 
                xpAmount -= Singleton<ExperienceManager>.inst.xpLevels[playerLevel];
        }
        return playerLevel;
    }

    private void Awake()
    {
        EventManager.onGameResult += OnGameResult;
        EventManager.onPauseQuit += OnPauseQuit;
    }

    /// <summary>
    /// Writes records only when the session beat the stored ones; unlike OnPauseQuit, it adds no xp
    /// and saves no missions.
    /// </summary>
    private void OnGameResult()
    {
        SessionData s = Singleton<SessionData>.inst;
        if (s.isNewBestHeight)
            bestHeight = s.iHeightReached;
        if (s.isNewHighscore)
            highscore = s.score;
        
        Singleton<ParseManager>.inst.SetPlayerProgress();
        Singleton<ParseManager>.inst.SavePlayer((bool success) => {});
        Singleton<ProfileManager>.inst.GiftFriendsToServer();
    }

    private void OnPauseQuit()
    {
        SessionData s = Singleton<SessionData>.inst;

        // Save Highscore and BestHeight
        if(s.isNewBestHeight) bestHeight = s.iHeightReached;
        if(s.isNewHighscore) highscore = s.score;

        // Save Xp
        xp += Singleton<SessionData>.inst.xpCollected;

        // Save Mission Progress
        Singleton<MissionManager>.inst.SaveMissionProgress();
        
        Singleton<ParseManager>.inst.SetPlayerProgress();
        Singleton<ParseManager>.inst.SavePlayer((bool success) => {});
        Singleton<ProfileManager>.inst.GiftFriendsToServer();
    }

    /// <summary>
    /// Pushes progress only; session records are not copied here.
    /// </summary>
    private void OnApplicationQuit()
    {
        Singleton<ParseManager>.inst.SetPlayerProgress();
        Singleton<ParseManager>.inst.SavePlayer((bool success) => {});
    }

	void Update () {
	}
	#endregion
}
