/// <summary>
/// Kinds of score sent with EventManager.FireAddScore, alongside amount and combo.
/// </summary>
public enum ScoreType
{
	Jump,
	Gummy,
	Bounce,
	StickBonus,
	ShieldKill,
	JellyWallHit
}
