/*
 * Sends gameplay events to GameAnalytics as design events. Awake subscribes handlers to
 * EventManager and SaveManager events. Most handlers send one event at once. Jelly pickups are
 * summed across a game, cleared on game cleanup, and sent with the session values when the result
 * arrives.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;


public class GameAnalyticsManager : MonoBehaviour
{
	int _nJellyPickup;


	public GameAnalyticsManager()
	{}


	void Awake()
	{
		EventManager.onGameCleanup += OnGameCleanup;

		EventManager.onGameOver += OnGameOver;
		EventManager.onGameResult += OnGameResult;

		EventManager.onStartShortcut += OnStartShortcut;
		EventManager.onJellyPickup += OnJellyPickup;

		EventManager.onUpgradeLevelChanged += OnUpgradeLevelChanged;

		EventManager.onMissionComplete += OnMissionComplete;
		EventManager.onPowerupPickup += OnPowerupPickup;

		SaveManager.onPlayerLevelChanged += OnPlayerLevelChanged;
	}


	void OnPowerupPickup( Vector2 pos, UpgradeType upgradeType, bool partOfSuper )
	{
		// Pickups that are part of a super are not sent on their own.
		if( !partOfSuper )
			GA.API.Design.NewEvent( "PowerupPickup:" + upgradeType.ToString() );
	}


	void OnMissionComplete( Mission mission )
	{
		// Removes every character that is not a word character or whitespace, so the event id
		// keeps only letters, digits, underscores and spaces.
		var missionStr = Regex.Replace( mission.GetText( false ), "[^\\w\\s]", string.Empty);
		GA.API.Design.NewEvent( "MissionComplete:" + missionStr );
	}


	void OnUpgradeLevelChanged( UpgradeType upgradeType, int level )
	{
		GA.API.Design.NewEvent( "Upgrade:" + upgradeType.ToString() + ":" + level.ToString() );
	}


	void OnGameCleanup()
	{
		_nJellyPickup = 0;
	}


	void OnStartShortcut( int shortcutHeight )
	{
		// D3 pads the height to three digits, so 7 becomes ShortcutUsed:007.
		GA.API.Design.NewEvent( "ShortcutUsed:" + shortcutHeight.ToString( "D3" ) );
	}


	void OnGameOver( KillType killType )
	{
		GA.API.Design.NewEvent( "Death:KilledBy:" + killType.ToString() );
	}


	void OnJellyPickup( int nPickup, Vector2 pos )
	{
		_nJellyPickup += nPickup;
	}


	void OnGameResult()
	{
		var sessionData = Singleton<SessionData>.inst;
		
		GA.API.Design.NewEvent( "Death:HeightReached", sessionData.heightReached );
		GA.API.Design.NewEvent( "Death:Score", sessionData.score );
		GA.API.Design.NewEvent( "Death:SessionDuration", sessionData.sessionDuration );
		GA.API.Design.NewEvent( "Death:InGameXp", sessionData.xpCollected );
		// Sends the running total collected since the last cleanup.
		GA.API.Design.NewEvent( "Death:JellyCollected", _nJellyPickup );
	}


	void OnPlayerLevelChanged( int level )
	{
		// D2 pads the level to two digits, so 5 becomes LevelUp:05.
		GA.API.Design.NewEvent( "LevelUp:" + level.ToString("D2") );
	}
}
