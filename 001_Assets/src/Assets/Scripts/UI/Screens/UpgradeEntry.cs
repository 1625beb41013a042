/*
 * Shows one upgrade level line on a UILabel. The line is coloured locked until the player's
 * current level of that upgrade reaches it, and FlashUnlocked tweens it from clrFlash to
 * clrUnlocked.
 */
using UnityEngine;

/// <summary>
/// One level line of the selected upgrade on the upgrades screen (InfoContainer/UpgradeEntry0..3)
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UpgradeEntry : MonoBehaviour 
{
    public Color clrUnlocked = Color.white;
    public Color clrLocked = new Color(0.5f, 0.5f, 0.5f, 1f);
    public Color clrFlash = new Color(1f, 0.557f, 0.129f, 1f);
    public float flashDuration = 0.5f;

    private UILabel _lbl;

    void Awake()
    {
        _lbl = GetComponent<UILabel>();
    }

    public void Setup(UpgradeType upgradeType, int level)
    {
        // Stops any running flash, so the tween cannot overwrite the colour set below.
        Go.killAllTweensWithTarget(_lbl);

        // At current level 2, entries for levels 1 and 2 show as unlocked and level 3 as locked.
        bool isUnlocked = level <= Singleton<UpgradeManager>.inst.GetUpgradeLevel(upgradeType);

        _lbl.text = Singleton<UpgradeManager>.inst.GetUpgradeDescription(upgradeType, level);
        _lbl.color = isUnlocked ? clrUnlocked : clrLocked;
    }

    public void FlashUnlocked()
    {
        Go.killAllTweensWithTarget(_lbl);

        _lbl.color = clrFlash;

        // The tween ignores time scale, so the flash still plays while the game is paused.
        Go.to(_lbl, flashDuration, new GoTweenConfig()
            .colorProp("color", clrUnlocked)
            .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
    }
}
