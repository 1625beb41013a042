/// <summary>
/// Outcome of a Parse login, which ConnectionManager branches on.
/// </summary>
public enum ParseLoginResult
{
	New,
	Returning,
	Failed
}
