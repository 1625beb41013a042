/// <summary>
/// Holds one leaderboard row: the profile to show, its rank, and whether best height or points is
/// displayed.
/// </summary>
public class HighscoreData
{
    public ProfileData profileData;
    public int position;
    public bool isHeight;
    public HighscoreData(ProfileData profileData, int position, bool isHeight)
    {
        this.profileData = profileData;
        this.position = position;
        this.isHeight = isHeight;
    }
}
