/// <summary>
/// Names the colour slots for upgrade and jelly buttons and upgrade icons.
/// </summary>
public enum UIColor
{
	BtnUpgrade,
	BtnUpgradeShadow,
	BtnJelly,
	BtnJellyShadow,
	UpgradeIconHighlight,
	UpgradeIconRegular
}
