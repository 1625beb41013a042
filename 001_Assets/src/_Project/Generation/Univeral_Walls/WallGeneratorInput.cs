/*
 * Carries start height and blend points between consecutive walls; Clear leaves startY untouched.
 */
using System.Collections.Generic;

public class WallGeneratorInput
{
    public float startY;
    public List<float> blendPoints;

    public WallGeneratorInput()
    {
        this.blendPoints = new List<float>();
    }

    public void Clear()
    {
        this.blendPoints.Clear();
    }
}
