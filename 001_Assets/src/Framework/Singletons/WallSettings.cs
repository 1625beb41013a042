/// <summary>
/// Singleton holding two integer wall settings, each defaulting to four.
/// </summary>
public class WallSettings : Singleton<WallSettings>
{
    public int Subdivisions = 4;
    public int BlendHeight = 4;

    protected WallSettings()
    {
    }
}
