/*
 * ScriptableObject base that maps a y position to an x position.
 */
using UnityEngine;

public abstract class WallFormula : ScriptableObject
{
    public static float yBase;

    public abstract float GetXPos(float yPos);
}
