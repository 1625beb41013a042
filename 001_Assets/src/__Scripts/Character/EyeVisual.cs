/// <summary>
/// Four looks an eye can take, from open to closed.
/// </summary>
public enum EyeVisual
{
	Open,
	Huh,
	Resting,
	Closed
}
