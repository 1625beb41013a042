/// <summary>
/// Pairs left and right wall data under one shared height.
/// </summary>
[System.Serializable]
public class WallDataSides
{
    public WallData wallDataLeft;
    public WallData wallDataRight;
    public int height = 10;

    /// <summary>
    /// Both sides must be set before calling; a null side makes this throw.
    /// </summary>
    public void Setup()
    {
        this.wallDataLeft.height = this.height;
        this.wallDataRight.height = this.height;
    }

    public WallData GetWallDataRightFallbackLeft()
    {
        return this.wallDataRight == null ? this.wallDataLeft : this.wallDataRight;
    }
}
