/// <summary>
/// The gummy price of one upgrade type, per level
/// </summary>
[System.Serializable]
public class UpgradePrice
{
    public int[] price;
}
