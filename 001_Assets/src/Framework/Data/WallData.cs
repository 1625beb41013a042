using UnityEngine;

public class WallData : ScriptableObject
{
    public int height = 10;
    public WallFormula wallFormula;
    public GeneratedSpriteData generatedSpriteData;
    public WallType baseWallType;
}
