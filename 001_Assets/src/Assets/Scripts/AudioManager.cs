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
}
