// The value is the upgrade's number: the player level that unlocks it, its button (BtnLvl1..10),
// its icon/cost/title index + 1 and its save key ("upgradeLevel" + value).
// Odd values are the timed powerups (Powerup.cs spawns only odd ids, UpgradeManager adds "[Ns]" to
// odd titles); Super fires 1, 3, 5 and 7. Even values are the bought upgrades.
public enum UpgradeType
{
    None = 0,
    Unknown = None,
    Shield = 1,
    FastStart = 2,
    Magnet = 3,
    Luck = 4,
    JellyWall = 5,
    Friends = 6,
    Sticky = 7,
    UpgradeTime = 8,
    Super = 9,
    SmartGummy = 10
}
