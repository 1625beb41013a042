/*
 * Connects game components through static events: each event has a matching Fire method that
 * invokes it with the same arguments. Senders call a Fire method and listeners add handlers to the
 * event, so neither needs a reference to the other. Handlers run synchronously in subscription
 * order, so all of them have finished when the Fire method returns. Because the events are static,
 * every handler stays referenced until it is removed.
 */
using System;
using UnityEngine;

// The game's event hub. Every event starts as an empty delegate, so a Fire with no listener is safe
// and handlers may unsubscribe before they subscribe.
public static class EventManager
{
	#region game flow
	public static event Action onMainMenu = delegate {};
	public static event Action onStartGame = delegate {};
	public static event Action onGameSetup = delegate {};
	public static event Action onIntroStart = delegate {};
	public static event Action onLaunch = delegate {};
	/// <summary>
	/// Carries what killed the player; Destroyable passes its inspector-set killType here.
	/// </summary>
	public static event Action<KillType> onGameOver = delegate {};
	public static event Action onGameResult = delegate {};
	public static event Action onGameCleanup = delegate {};
	public static event Action onPauseGame = delegate {};
	public static event Action onResumeGame = delegate {};
	public static event Action onPauseQuit = delegate {};
	/// <summary>
	/// The int is a height, passed on unchanged.
	/// </summary>
	public static event Action<int> onStartShortcut = delegate {};
	public static event Action<Frustum2D> onCameraMove = delegate {};
	#endregion

	#region player
	public static event Action onPlayerJump = delegate {};
	public static event Action<Collision2D> onPlayerLand = delegate {};
	public static event Action onPlayerBounce = delegate {};
	public static event Action onJellyPressed = delegate {};
	/// <summary>
	/// Destroyable sends KillType.Shield with 0 for a shield hit, and GrowPlantLeft or
	/// GrowPlantRight with 0.9 for a plant hit.
	/// </summary>
	public static event Action<KillType, float> onItemHit = delegate {};
	#endregion

	#region pickups and powerups
	public static event Action<int, Vector2> onJellyPickup = delegate {};
	public static event Action<int, Vector2> onXpPickup = delegate {};
	public static event Action<Vector2, ProfileData> onFriendPickup = delegate {};
	/// <summary>
	/// The bool is the sender's partOfSuper flag, passed on as is.
	/// </summary>
	public static event Action<Vector2, UpgradeType, bool> onPowerupPickup = delegate {};
	public static event Action<UpgradeType> onPowerupFinished = delegate {};
	public static event Action onJellyWallSpawned = delegate {};
	public static event Action onStickyUpgradeToMud = delegate {};
	public static event Action onStickyUpgradeToIce = delegate {};
	public static event Action<UpgradeType, int> onUpgradeLevelChanged = delegate {};
	#endregion

	#region score, xp and missions
	public static event Action<int, int, ScoreType> onAddScore = delegate {};
	public static event Action<int> onCombo = delegate {};
	public static event Action onAllAddScoresComplete = delegate {};
	public static event Action onXpCollectComplete = delegate {};
	/// <summary>
	/// Mission raises this after setting completed and stopping its conditions.
	/// </summary>
	public static event Action<Mission> onMissionComplete = delegate {};
	public static event Action onMissionSwapComplete = delegate {};
	#endregion

	#region system
	/// <summary>
	/// AudioManager subscribes here and sets the listener volume to 1 or 0 from the bool.
	/// </summary>
	public static event Action<bool> onAudioToggled = delegate {};
	public static event Action onAndroidBack = delegate {};
	public static event Action onStartConnecting = delegate {};
	/// <summary>
	/// ConnectionManager raises this when a login attempt ends, with false after any failed step,
	/// and also with false on logout.
	/// </summary>
	public static event Action<bool> onConnectionComplete = delegate {};
	#endregion

	#region game flow
	public static void FireMainMenu()
	{
		onMainMenu();
	}

	public static void FireStartGame()
	{
		onStartGame();
	}

	public static void FireGameSetup()
	{
		onGameSetup();
	}

	public static void FireIntroStart()
	{
		onIntroStart();
	}

	public static void FireLaunch()
	{
		onLaunch();
	}

	public static void FireGameOver(KillType killType)
	{
		// Every game-over handler has run before Destroyable goes on to call onKillPlayer.
		onGameOver(killType);
	}

	public static void FireGameResult()
	{
		onGameResult();
	}

	public static void FireGameCleanup()
	{
		onGameCleanup();
	}

	public static void FirePauseGame()
	{
		onPauseGame();
	}

	public static void FireResumeGame()
	{
		onResumeGame();
	}

	public static void FirePauseQuit()
	{
		// ScreenPause fires this before FireMainMenu, so quit handlers run before main menu
		// handlers.
		onPauseQuit();
	}

	public static void FireStartShortcut(int height)
	{
		onStartShortcut(height);
	}

	public static void FireCameraMove(Frustum2D frustum)
	{
		onCameraMove(frustum);
	}
	#endregion

	#region player
	public static void FirePlayerJump()
	{
		onPlayerJump();
	}

	public static void FirePlayerLand(Collision2D coll)
	{
		onPlayerLand(coll);
	}

	public static void FirePlayerBounce()
	{
		onPlayerBounce();
	}

	public static void FireJellyPressed()
	{
		onJellyPressed();
	}

	public static void FireItemHit(KillType killType, float value)
	{
		onItemHit(killType, value);
	}
	#endregion

	#region pickups and powerups
	public static void FireJellyPickup(int amount, Vector2 pos)
	{
		onJellyPickup(amount, pos);
	}

	public static void FireXpPickup(int amount, Vector2 pos)
	{
		onXpPickup(amount, pos);
	}

	public static void FireFriendPickup(Vector2 pos, ProfileData profileData)
	{
		onFriendPickup(pos, profileData);
	}

	public static void FirePowerupPickup(Vector2 pos, UpgradeType upgradeType, bool partOfSuper)
	{
		onPowerupPickup(pos, upgradeType, partOfSuper);
	}

	public static void FirePowerupFinished(UpgradeType upgradeType)
	{
		onPowerupFinished(upgradeType);
	}

	public static void FireJellyWallSpawned()
	{
		onJellyWallSpawned();
	}

	public static void FireStickyUpgradeToMud()
	{
		onStickyUpgradeToMud();
	}

	public static void FireStickyUpgradeToIce()
	{
		onStickyUpgradeToIce();
	}

	public static void FireUpgradeLevelChanged(UpgradeType upgradeType, int level)
	{
		onUpgradeLevelChanged(upgradeType, level);
	}
	#endregion

	#region score, xp and missions
	public static void FireAddScore(int amount, int combo, ScoreType scoreType)
	{
		onAddScore(amount, combo, scoreType);
	}

	public static void FireCombo(int combo)
	{
		onCombo(combo);
	}

	public static void FireAllAddScoresComplete()
	{
		onAllAddScoresComplete();
	}

	public static void FireXpCollectComplete()
	{
		onXpCollectComplete();
	}

	public static void FireMissionComplete(Mission mission)
	{
		onMissionComplete(mission);
	}

	public static void FireMissionSwapComplete()
	{
		onMissionSwapComplete();
	}
	#endregion

	#region system
	public static void FireAudioToggled(bool isEnabled)
	{
		onAudioToggled(isEnabled);
	}

	public static void FireAndroidBack()
	{
		onAndroidBack();
	}

	public static void FireStartConnecting()
	{
		// Raised when ConnectionManager.Login begins; logout skips it and goes straight to
		// onConnectionComplete(false).
		onStartConnecting();
	}

	public static void FireConnectionComplete(bool success)
	{
		onConnectionComplete(success);
	}
	#endregion
}
