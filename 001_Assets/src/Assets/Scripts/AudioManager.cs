/*
 * Holds the game's audio clips for other code to play, and keeps the global listener volume in
 * line with the player's saved audio setting.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
	public AudioClip acIntroTune;
	public AudioClip acSwosh;
	public AudioClip acActionText;
	public AudioClip acScoreIncrease;
	public AudioClip acXpLevelUp;
	public AudioClip acBuyUpgrade;
	public AudioClip acUseShortcut;

	public AudioClip acPickup;
	public AudioClip acComboA;
	public AudioClip acComboB;
	public AudioClip acComboC;
	public AudioClip acHeightUp;
	public AudioClip acHeightCombo;
	public AudioClip acProjectileHit;

	public AudioClip acMissionFill;
	public AudioClip acMissionCheck;

	protected AudioManager ()
	{}

	void Awake ()
	{
		// Applies the saved setting at startup before listening for later toggles.
		OnAudioToggled(Singleton<SaveManager>.inst.audioEnabled);
		EventManager.onAudioToggled += OnAudioToggled;
	}

	// the player's audio setting mutes or unmutes all sound
	void OnAudioToggled (bool isEnabled)
	{
		AudioListener.volume = isEnabled ? 1f : 0f;
	}
}
