/*
 * Defines wall formula nodes that map a height y to an x position and nest into trees, each node
 * evaluating its children at the same y. The leaf nodes are Const, Y, Curve, Lerp, Panels and
 * Hole. Add, Product, Min, Max, Clamp and Substract combine the results of other nodes, while Sin
 * and Noise take their frequency from a child formula. Min, Max and Product read element 0, so
 * they need a non-empty array; Add returns 0 for an empty one.
 */
using UnityEngine;

public class WallFormulaAdd : WallFormula
{
    public WallFormula[] wallFormulas;

    public override float GetXPos(float yPos)
    {
        float sum = 0;
        for (int i = 0; i < wallFormulas.Length; ++i)
        {
            sum += wallFormulas[i].GetXPos(yPos);
        }
        return sum;
    }
}

public class WallFormulaClamp : WallFormula
{
    public WallFormula wallFormula;
    public float min = 0;
    public float max = 1;

    public override float GetXPos(float yPos)
    {
        return Mathf.Clamp(wallFormula.GetXPos(yPos), min, max);
    }
}

public class WallFormulaConst : WallFormula
{
    public float value = 1f;
    
    public override float GetXPos(float yPos)
    {
        return value;
    }
}

public class WallFormulaCurve : WallFormula
{
    public AnimationCurve curve;
    public float height = 10;

    /// <summary>
    /// Heights are divided by height before the curve is read, so with height 10 the curve's 0..1
    /// span covers 0..10.
    /// </summary>
    public override float GetXPos(float yPos)
    {
        return this.curve.Evaluate(yPos / this.height);
    }
}

public class WallFormulaHole : WallFormula
{
    public float height;
    public float radius;

    public float repeatEvery = -1;

    private float _usedHeight;

    /// <summary>
    /// The hole is a semicircle: at height 10 with radius 2 and y at 11 above yBase, x = √|1 − 4| ≈
    /// 1.73, and outside the circle x is 0. _usedHeight carries over between calls and moves up by
    /// repeatEvery once per call past the current hole, so results depend on calls coming in rising
    /// y.
    /// </summary>
    public override float GetXPos(float yPos)
    {
        yPos -= WallFormula.yBase;
        // height
        if (yPos < this.height)
        {
            this._usedHeight = this.height;
        }
        // repeat every
        else if (repeatEvery > 0 && yPos > this._usedHeight + this.radius)
        {
            this._usedHeight += repeatEvery;
        }
        // calc
        if (yPos > this._usedHeight - this.radius && yPos < this._usedHeight + this.radius)
        {
            float distance = Mathf.Abs(this._usedHeight - yPos);
            float xPos = Mathf.Sqrt(Mathf.Abs(distance * distance - this.radius * this.radius));
            return xPos;
        }
        else
        {
            return 0f;
        }
    }
}

public class WallFormulaLerp : WallFormula
{
    public float from = 0;
    public float height;
    public float to = 1;
    public bool relative = true;

    /// <summary>
    /// Mathf.Lerp clamps its t, so from holds below the start and to holds beyond height. Relative
    /// mode measures from WallFormula.yBase.
    /// </summary>
    public override float GetXPos(float yPos)
    {
        if (relative)
        {
            yPos -= WallFormula.yBase;
        }
        return Mathf.Lerp(from, to, yPos / height);
    }
}

public class WallFormulaMax : WallFormula
{
    public WallFormula[] wallFormulas;

    public override float GetXPos(float yPos)
    {
        float max = this.wallFormulas[0].GetXPos(yPos);
        for(int i = 1; i < wallFormulas.Length; ++i)
        {
            max = Mathf.Max(max, this.wallFormulas[i].GetXPos(yPos));
        }
        return max;
    }
}

public class WallFormulaMin : WallFormula
{
    public WallFormula[] wallFormulas;

    public override float GetXPos(float yPos)
    {
        float min = this.wallFormulas[0].GetXPos(yPos);
        for (int i = 1; i < wallFormulas.Length; i++)
        {
            min = Mathf.Min(min, this.wallFormulas[i].GetXPos(yPos));
        }
        return min;
    }
}

public class WallFormulaNoise : WallFormula
{
    public static float noiseSeed;
    public WallFormula frequency;
    public float phase;

    /// <summary>
    /// Every noise node reads Perlin noise at the same x, the static noiseSeed. Phase shifts the
    /// sampled coordinate, and the result stays near 0..1.
    /// </summary>
    public override float GetXPos(float yPos)
    {
        float value = Mathf.PerlinNoise(
            noiseSeed,
            (2f * Mathf.PI * this.frequency.GetXPos(yPos) * yPos) + this.phase
        );
        return value;
    }
}

public class WallFormulaPanels : WallFormula
{
    public float offset;
    public float phase;
    public float amplitude = 1f;
    public float frequency = 1f;

    /// <summary>
    /// Floor makes the sine jump at every whole step, which produces panels. With frequency 1 at y
    /// 1.5 the input is 1 + 0.75 = 1.75, and sin gives ≈ 0.98 before amplitude and offset.
    /// </summary>
    public override float GetXPos(float yPos)
    {
        float posOnLine = yPos * this.frequency + this.phase;
        float xPos = Mathf.Sin(Mathf.Floor(posOnLine) + posOnLine / 2) * this.amplitude + this.offset;
        return xPos;
    }
}

public class WallFormulaProduct : WallFormula
{
    public WallFormula[] wallFormulas;

    public override float GetXPos(float yPos)
    {
        float result = wallFormulas[0].GetXPos(yPos);
        for(int i = 1; i < wallFormulas.Length; ++i)
        {
            result *= wallFormulas[i].GetXPos(yPos);
        }
        return result;
    }
}

public class WallFormulaSin : WallFormula
{
    public WallFormula frequency;
    public float phase;

    public override float GetXPos(float yPos)
    {
        // The sine is shifted and halved into 0..1, so the output can feed Min, Max, Clamp or
        // Product as a weight.
        float radialPos = 2 * Mathf.PI * this.frequency.GetXPos(yPos) * yPos + this.phase;
        float xPos = (Mathf.Sin(radialPos) + 1) / 2;
        return xPos;
    }
}

public class WallFormulaSubstract : WallFormula
{
    public WallFormula wallFormulaLeft;
    public WallFormula wallFormulaRight;

    public override float GetXPos(float yPos)
    {
        return wallFormulaLeft.GetXPos(yPos) - wallFormulaRight.GetXPos(yPos);
    }
}

public class WallFormulaY : WallFormula
{
    public override float GetXPos(float yPos)
    {
        return yPos;
    }
}
