/*
 * Works out what each upgrade is worth in play, reading every upgrade level from SaveManager,
 * where a level below zero means the upgrade is not unlocked. From those levels it derives costs,
 * descriptions, titles, powerup durations and fast-start heights, and it rewrites each spawning
 * pickup's type. Most per-type tables are indexed by the type's numeric value minus one, so the
 * first slot belongs to type value 1. ProcessPickupType tries a friend pickup first, then XP, then
 * gummy upgrades. The only state kept between calls is the next friend height, which is rerolled
 * on game cleanup and raised each time a friend is handed out.
 */
using UnityEngine;

public class UpgradeManager : Singleton<UpgradeManager>
{
    public UpgradePrice[] upgradeCosts;
    public FastStartData[] fastStartData;
    public float[] durations;
    public float[] slowDownTimes;
    public Sprite[] icons;
    public TextAsset txtUpgradeDescriptions;
    public TextAsset txtUpgradeTitles;
    /// <summary>
    /// Height the run must pass before the next friend pickup can appear. It is zero until the
    /// first game cleanup rerolls it.
    /// </summary>
    private int _nextFriendHeight;
    /// <summary>
    /// Both ends are cast to int and passed to the integer Random.Range, which leaves out the
    /// maximum, so the default gives gaps of 20 to 49.
    /// </summary>
    public Vector2 friendPickupIntervalRange = new Vector2(20f, 50f);

    protected UpgradeManager()
    {
    }

    /// <summary>
    /// Gives -1 while FastStart is not unlocked, otherwise the height stored for the current level.
    /// </summary>
    public int fastStartHeight
    {
        get
        {
            int upgradeLevel = this.GetUpgradeLevel(UpgradeType.FastStart);
            if (upgradeLevel < 0)
            {
                return -1;
            }
            return fastStartData[upgradeLevel].height;
        }
    }

    /// <summary>
    /// Falls back to 0.5 while JellyWall is not unlocked; from level 0 up it reads slowDownTimes at
    /// the level index.
    /// </summary>
    public float slowDownTime
    {
        get
        {
            int upgradeLevel = this.GetUpgradeLevel(UpgradeType.JellyWall);
            if (upgradeLevel < 0)
            {
                return 0.5f;
            }
            return slowDownTimes[upgradeLevel];
        }
    }

    void Awake()
    {
        EventManager.onGameCleanup += this.OnGameCleanup;
        EventManager.onPowerupFinished += this.OnPowerupFinished;
        SaveManager.onPlayerLevelChanged += this.OnPlayerLevelChanged;
    }

    /// <summary>
    /// Reaching player level n unlocks, at level 0, the upgrade type whose numeric value is n.
    /// </summary>
    private void OnPlayerLevelChanged(int level)
    {
        SaveManager.inst.SetUnlockedLevel((UpgradeType)level, 0);
    }

    private void OnPowerupFinished(UpgradeType upgradeType)
    {
    }

    private void OnGameCleanup()
    {
        // Rerolls the first friend threshold for the next run, to 20–49 by default.
        this._nextFriendHeight = Random.Range((int)friendPickupIntervalRange.x, (int)friendPickupIntervalRange.y);
    }

    public Sprite GetUpgradeIcon(UpgradeType upgradeType)
    {
        return icons[(int)upgradeType - 1];
    }

    /// <summary>
    /// Slot 0 of durations is used while UpgradeTime is not unlocked; from there on the slot is the
    /// level plus one, so level 2 reads durations[3]. The table value is cut to whole seconds
    /// before any Super bonus: 7.5 becomes 7, plus 5 gives 12.
    /// </summary>
    public float GetPowerupDuration(bool partOfSuper = false)
    {
        int durationIndex = 0;
        int unlockedLevel = SaveManager.inst.GetUnlockedLevel(UpgradeType.UpgradeTime);
        if (unlockedLevel >= 0)
        {
            durationIndex = unlockedLevel + 1;
        }
        int superBonus = 0;
        // The Super bonus of 5 seconds applies only to callers passing partOfSuper, and only while
        // Super is at level 3.
        if (partOfSuper && SaveManager.inst.GetUnlockedLevel(UpgradeType.Super) == 3)
        {
            superBonus = 5;
        }
        return (int)durations[durationIndex] + superBonus;
    }

    /// <summary>
    /// Returns the price of the next step, or -1 when the upgrade is not unlocked or the table has
    /// run out. FastStart prices its next entry: at level 0 with three entries it returns
    /// fastStartData[1].cost. At its last entry it falls through to the general table.
    /// </summary>
    public int GetUpgradeCost(UpgradeType upgradeType)
    {
        int upgradeLevel = this.GetUpgradeLevel(upgradeType);
        if (upgradeType == UpgradeType.FastStart && upgradeLevel >= 0 && upgradeLevel < this.fastStartData.Length - 1)
        {
            return fastStartData[upgradeLevel + 1].cost;
        }
        if (upgradeLevel >= 0 && upgradeLevel < this.upgradeCosts[(int)upgradeType - 1].price.Length)
        {
            return upgradeCosts[(int)upgradeType - 1].price[upgradeLevel];
        }
        return -1;
    }

    public int GetUpgradeLevel(UpgradeType upgradeType)
    {
        return SaveManager.inst.GetUnlockedLevel(upgradeType);
    }

    /// <summary>
    /// Four description lines are kept per type. For type 2 at level 1 the index is (2 − 1) × 4 + 1
    /// = 5, and 6 is passed to GetLine. FastStart is the exception: its text is built from the
    /// height table and the best height reached.
    /// </summary>
    public string GetUpgradeDescription(UpgradeType upgradeType, int level)
    {
        string text;
        if (upgradeType == UpgradeType.FastStart)
        {
            if (this.GetFastStartAvailable(level))
            {
                text = "shortcut to " + fastStartData[level].height + " m";
            }
            else
            {
                text = fastStartData[level].height + " m not yet reached";
            }
        }
        else
        {
            int lineIndex = ((int)upgradeType - 1) * 4 + level;
            text = txtUpgradeDescriptions.text.GetLine(lineIndex + 1);
        }
        return text;
    }

    /// <summary>
    /// A level past the end of the table counts as unavailable; otherwise it is available once the
    /// saved best height reaches that level's height.
    /// </summary>
    public bool GetFastStartAvailable(int level)
    {
        if (level >= this.fastStartData.Length)
        {
            return false;
        }
        return SaveManager.inst.bestHeight >= fastStartData[level].height;
    }

    /// <summary>
    /// Two title lines are kept per type and joined with a newline. Types with an odd numeric value
    /// also get their powerup duration in seconds, and Super's figure includes its bonus.
    /// </summary>
    public string GetUpgradeTitle(UpgradeType upgradeType)
    {
        int lineIndex = ((int)upgradeType - 1) * 2;
        string text = txtUpgradeTitles.text.GetLine(lineIndex + 1) + "\n" + txtUpgradeTitles.text.GetLine(lineIndex + 2);
        if ((int)upgradeType % 2 == 1)
        {
            text = text + " [" + (int)GetPowerupDuration(upgradeType == UpgradeType.Super) + "s]";
        }
        return text;
    }

    /// <summary>
    /// The || short-circuits, so XP is never rolled for a pickup that became a friend. A pickup
    /// that became a friend or XP skips the gummy rolls.
    /// </summary>
    public PickupType ProcessPickupType(PickupType pickupType, float height)
    {
        if (this.BecomesFriend(ref pickupType, height) || this.BecomesXp(ref pickupType, height))
        {
            return pickupType;
        }
        float gummyTwoChance = 0f;
        float gummyFiveChance = 0f;
        // Mathf.Lerp clamps its t, so the height share is zero up to 50 and full from 250. At
        // height 150, t is 0.5, which gives a GummyTwo chance of 0.1 and a GummyFive chance of
        // 0.05 before Luck.
        float heightProgress = (height - 50f) / 200f;
        gummyTwoChance += Mathf.Lerp(0f, 0.2f, heightProgress);
        gummyFiveChance += Mathf.Lerp(0f, 0.2f, heightProgress) / 2f;
        int upgradeLevel = this.GetUpgradeLevel(UpgradeType.Luck);
        switch (upgradeLevel)
        {
            case 0:
                gummyTwoChance += 0.05f;
                break;

            case 1:
                gummyTwoChance += 0.1f;
                break;

            case 2:
                gummyTwoChance += 0.1f;
                gummyFiveChance += 0.05f;
                break;

            case 3:
                gummyTwoChance += 0.1f;
                gummyFiveChance += 0.1f;
                break;
        }
        // The two rolls chain. A GummyOne that turns into GummyTwo is rolled again at once, so a
        // single call can turn GummyOne into GummyFive.
        if (pickupType == PickupType.GummyOne && Random.Range(0f, 1f) < gummyTwoChance)
        {
            pickupType = PickupType.GummyTwo;
        }
        if (pickupType == PickupType.GummyTwo && Random.Range(0f, 1f) < gummyFiveChance)
        {
            pickupType = PickupType.GummyFive;
        }
        return pickupType;
    }

    /// <summary>
    /// When the gummy balance covers the cost, the cost is deducted and the saved level goes up by
    /// one.
    /// </summary>
    public void BuyUpgrade(UpgradeType upgradeType)
    {
        SoundKit.instance.playSound(AudioManager.inst.acBuyUpgrade, 0.9f);
        int upgradeCost = this.GetUpgradeCost(upgradeType);
        if (upgradeCost <= SaveManager.inst.gummy)
        {
            SaveManager.inst.gummy -= upgradeCost;
            SaveManager.inst.SetUnlockedLevel(upgradeType, SaveManager.inst.GetUnlockedLevel(upgradeType) + 1);
        }
    }

    /// <summary>
    /// The chance of turning into XP runs from 1% to 10% over the same height span. Two further
    /// rolls, each at 5% to 50%, step it up to XpB and then to XpC. At height 250 that is 0.1 for
    /// XP, and a quarter of those become XpC.
    /// </summary>
    private bool BecomesXp(ref PickupType pickupType, float height)
    {
        float heightProgress = (height - 50f) / 200f;
        float xpChance = Mathf.Lerp(0.01f, 0.1f, heightProgress);
        if (Random.Range(0f, 1f) < xpChance)
        {
            pickupType = PickupType.XpA;

            float percentage = Mathf.Lerp(0.05f, 0.5f, heightProgress);
            if (Random.Range(0f, 1f) < percentage)
            {
                pickupType = PickupType.XpB;
                if (Random.Range(0f, 1f) < percentage)
                {
                    pickupType = PickupType.XpC;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs the Friends upgrade unlocked, the profile flag set, and the height strictly past the
    /// threshold. Each hit raises the threshold by a fresh 20–49, so friends appear at intervals
    /// rather than back to back.
    /// </summary>
    private bool BecomesFriend(ref PickupType pickupType, float height)
    {
        if (this.GetUpgradeLevel(UpgradeType.Friends) >= 0 && ProfileManager.inst.friendsForPickupAvailable && height > _nextFriendHeight)
        {
            pickupType = PickupType.Friend;
            _nextFriendHeight += Random.Range((int)friendPickupIntervalRange.x, (int)friendPickupIntervalRange.y);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A text dump: the experience state, then one line per UpgradeType value giving its number,
    /// name, level and next cost.
    /// </summary>
    public override string ToString()
    {
        string text = string.Empty;
        text += ExperienceManager.inst.ToString();
        text += '\n';
        var values = System.Enum.GetValues(typeof(UpgradeType));
        foreach (UpgradeType upgradeType in values)
        {
            text += this.UpgradeToString(upgradeType);
            text += '\n';
        }
        return text;
    }

    private string UpgradeToString(UpgradeType upgradeType)
    {
        return string.Concat(
            (int)upgradeType,
            " ",
            upgradeType,
            " LVL ",
            this.GetUpgradeLevel(upgradeType),
            " [",
            this.GetUpgradeCost(upgradeType),
            "]");
    }
}
