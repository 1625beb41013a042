/*
 * Builds one ordered pool of missions from the serialized mission groups and manages a fixed set
 * of active mission slots that are stored in SaveManager. The pool is built in Awake, and Start
 * then loads the saved slots, so the pool exists before any saved index is used. On launch the
 * active missions are started. On the game result they are stopped, each completed slot gets the
 * next pool entry, and the slots are saved. A slot holds an index into missions, and a negative
 * value marks an empty slot that every loop skips. Screen show and hide events are passed on to
 * uiMissionManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionManager : Singleton<MissionManager>
{
    #region Missions
    /// <summary>
    /// CreateMissionsPool adds the groups in this order, so on each pass an earlier group gets its
    /// mission into the pool first.
    /// </summary>
    public MissionGroup missionGroupCombo;
    public MissionGroup missionGroupHeight;
    public MissionGroup missionGroupScore;
    public MissionGroup missionGroupJumpsHeight;
    public MissionGroup missionGroupGummyCount;
    public MissionGroup missionGroupBounce;
    public MissionGroup missionGroupNoPick;
    public MissionGroup missionGroupHeightSpeed;
	public MissionGroup missionGroupGummyType;
	public MissionGroup missionGroupPowerup;
	public MissionGroup missionGroupSpecialJump;
	public MissionGroup missionGroupCollectFriend;
	public MissionGroup missionGroupStickTo;
	public MissionGroup missionGroupJellyWall;
    public MissionGroup missionGroupMagnetPickup;
    public MissionGroup missionGroupShieldKill;
    #endregion

    public UIMissionManager uiMissionManager;
	
	[HideInInspector]
	public List<Mission> missions;
    /// <summary>
    /// Holds one entry per slot: a pool index, or a negative value for an empty slot. It is read
    /// from SaveManager in LoadState and written back there after replacements.
    /// </summary>
    private int[] _activeMissions;
    /// <summary>
    /// Holds the pool index that the next completed slot receives. It wraps to 0 past the end of
    /// the pool.
    /// </summary>
    private int _nextMissionIndex;
    private System.Action _hideCompleteHandler;
    
    protected MissionManager(){}

	private void Awake()
	{
		EventManager.onLaunch += OnLaunch;
		EventManager.onGameResult += OnGameResult;
        ScreenManager.onShowStart += OnShowStart;
        ScreenManager.onHideStart += OnHideStart;
		EventManager.onMissionComplete += OnMissionComplete;
		EventManager.onXpCollectComplete += OnXpCollectComplete;
		
		// The list is created before CreateMissionsPool because that method fills it.
		missions = new List<Mission>();
		CreateMissionsPool();
	}

	private void CreateMissionsPool()
	{
		List<MissionGroup> missionGroups = new List<MissionGroup>();
        missionGroups.Add(missionGroupCombo);
        missionGroups.Add(missionGroupHeight);
        missionGroups.Add(missionGroupScore);
        missionGroups.Add(missionGroupJumpsHeight);
        missionGroups.Add(missionGroupGummyCount);
        missionGroups.Add(missionGroupBounce);
        missionGroups.Add(missionGroupNoPick);
        missionGroups.Add(missionGroupHeightSpeed);
        missionGroups.Add(missionGroupGummyType);
        missionGroups.Add(missionGroupPowerup);
        missionGroups.Add(missionGroupSpecialJump);
        missionGroups.Add(missionGroupCollectFriend);
		missionGroups.Add(missionGroupStickTo);
		missionGroups.Add(missionGroupJellyWall);
		missionGroups.Add(missionGroupMagnetPickup);
        missionGroups.Add(missionGroupShieldKill);

		bool allGroupsDone = false;
        int missionXp = 0;
        int level = 0;

		// Works round-robin. Each pass gives every group that still has missions one PopMission
		// call at the current level. The level is recalculated from the total XP of all pooled
		// missions, so a group with a higher startLevel only contributes once enough mission XP
		// has been pooled. For example, a group with spreadCount 1 adds a mission on one pass and
		// skips the next.
		while (!allGroupsDone)
		{
			allGroupsDone = true;
			for (int i = 0; i < missionGroups.Count; i++)
			{
				if (missionGroups[i].hasMissions)
				{
					allGroupsDone = false;
                    Mission m = missionGroups[i].PopMission(level);
                    if (m != null)
                    {
                        missions.Add(m);
                        missionXp += m.xp;
                        // Returns the player level that matches the cumulative XP of the missions
                        // pooled so far.
                        level = Singleton<SaveManager>.inst.GetPlayerLevelAtXp(missionXp);
                    }
				}
			}
		}
	}
	 
    /// <summary>
    /// Adds the XP of every mission in the pool to the saved player XP.
    /// </summary>
    private void TEST_CollectTotalXP()
    {
        int xpTotal = 0;
        foreach (var mission in missions)
        {
            xpTotal += mission.xp;
        }

        Singleton<SaveManager>.inst.xp += xpTotal;
    }

	
	private void Start()
	{
		// Runs after Awake has built the pool, because IncrementMissionIndex needs missions.Count.
		LoadState();
	}
	
	private void OnShowStart(ScreenType screenType)
	{
		if (screenType == ScreenType.Missions)
		{
			// Rebuilds the UI list from the current slots before the missions screen is shown.
			SetupMissions();
			uiMissionManager.ShowMissionScreen(showStatus: false); // when we're in the missons screen
		}
		else if (screenType == ScreenType.Pause)
		{
			uiMissionManager.ShowMissionScreen(showStatus: true); // when we're in the pause screen
		}
	}

    private void OnHideStart(ScreenType screenType)
    {
        if (screenType == ScreenType.Missions || screenType == ScreenType.Pause || screenType == ScreenType.Result)
        {
            uiMissionManager.HideMissionScreen();
        }
    }
	
	private void OnXpCollectComplete()
	{
		// Starts the coroutine by name, so the method name must stay OnXpCollectCompleteCR.
		StartCoroutine("OnXpCollectCompleteCR");
	}
	
	private IEnumerator OnXpCollectCompleteCR()
	{
		yield return new WaitForSeconds(1);
		uiMissionManager.SwapMissions();
	}
	
    /// <summary>
    /// Example: slots [3, 7, -1] give a maximum of 7, so the next index is 8 if the pool has more
    /// than 8 entries. When no slot is active, the maximum stays 0 and the next index becomes 1.
    /// </summary>
    private void LoadState()
    {
        _activeMissions = Singleton<SaveManager>.inst.activeMissions;
        _nextMissionIndex = 0;
        // set the next mission index to the highest active mission index
        for (int i = 0; i < _activeMissions.Length; i++)
        {
            _nextMissionIndex = Mathf.Max(_activeMissions[i], _nextMissionIndex);
        }
        // increment the mission index, so we start with the mission after the highest active one
        IncrementMissionIndex();
    }
    
    /// <summary>
    /// Keeps slot order and skips negative slots, so the UI list can be shorter than the number of
    /// slots.
    /// </summary>
    private void SetupMissions()
    {
        // collect the missions
		List<Mission> missionsToStart = new List<Mission>();
        for (int i = 0; i < _activeMissions.Length; i++)
        {
            int missionIndex = _activeMissions[i];
            if (missionIndex >= 0)
            {
                missionsToStart.Add(missions[missionIndex]);
            }
        }
        uiMissionManager.SetupMissions(missionsToStart);
    }

	/// <summary>
	/// The UI is set up before the missions start checking.
	/// </summary>
	private void OnLaunch()
	{
		SetupMissions();
		// start the missions
        for (int i = 0; i < _activeMissions.Length; i++)
        {
            int missionIndex = _activeMissions[i];
            if (missionIndex >= 0)
            {
                missions[missionIndex].StartMission();
            }
        }
	}
	
	private void OnMissionComplete(Mission mission)
	{
		uiMissionManager.ShowMissionCompleted(mission);
	}
	
	private void OnGameResult()
	{
		// The returned list holds the replacement missions, and the UI shows them as new missions.
		List<Mission> completedMissions = SaveMissionProgress();
		
		uiMissionManager.SetNewMissions(completedMissions);
		uiMissionManager.ShowResultScreen();
	}
    
    /// <summary>
    /// Stops every active mission. Each completed slot gets missions[_nextMissionIndex], which is
    /// reset first, and the index then advances. Example: slots [2, 5] with next index 6, where
    /// slot 0 is complete, give slots [6, 5], next index 7, and a return value of [missions[6]].
    /// The returned list contains the newly assigned missions, not the completed ones.
    /// </summary>
    public List<Mission> SaveMissionProgress()
    {
		List<Mission> completedMissions = new List<Mission>();
        bool didSaveMissions = false;
		// loop over the missions
        for (int i = 0; i < _activeMissions.Length; i++)
        {
            int missionIndex = _activeMissions[i];
            if (missionIndex >= 0)
            {
				// stop each mission so checking stops if it isn't already stopped
                missions[missionIndex].StopMission();
				// if the mission is completed, put the next mission into its slot
				if (missions[missionIndex].completed)
				{
					completedMissions.Add(missions[_nextMissionIndex]);
					missions[_nextMissionIndex].Reset();
					
                    _activeMissions[i] = _nextMissionIndex;
                    IncrementMissionIndex();
                    didSaveMissions = true;
				}
            }
        }
        // save the missions if we just set new ones
        if (didSaveMissions)
        {
            // Slots are saved only when at least one was replaced.
            Singleton<SaveManager>.inst.activeMissions = _activeMissions;
        }
		return completedMissions;
    }
    
    /// <summary>
    /// Example with 10 missions: 8 becomes 9, and 9 wraps to 0. A negative index also resets to 0.
    /// </summary>
    private void IncrementMissionIndex()
    {
        if (_nextMissionIndex >= 0 && _nextMissionIndex + 1 < missions.Count)
        {
            _nextMissionIndex++;
        }
        else
        {
            _nextMissionIndex = 0;
        }
    }
}
