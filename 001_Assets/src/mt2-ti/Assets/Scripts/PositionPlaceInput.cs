/*
 * Per-item placement settings with a height-based random check; the subclasses add a pickup type
 * or a push flag.
 */
using UnityEngine;

[System.Serializable]
public class PositionPlaceInput
{
	public float heigth;
	public float offset;
    public WallAnchor wallAnchor;
    public bool orientAlongWall;
    public float maxProbability;
    public Vector2 probabilityHeightRange;

    public PositionPlaceInput()
    {
    }

    public bool PlaceCheck(float yVal)
    {
        // The roll lies in 0.0001 to 0.999, so a probability above 0.999 always passes and one at
        // or below 0.0001 never does.
        if (Random.Range(0.0001f, 0.999f) < GetProbability(yVal))
        {
            return true;
        }

        return false;
    }

    float GetProbability(float yVal)
    {
        if (probabilityHeightRange != Vector2.zero)
        {
            // yVal is absolute, so the range is in world height. Mathf.Lerp clamps: a range of
            // (100, 200) with maxProbability 0.8 gives 0 below 100, 0.4 at 150 and 0.8 above 200.
            float prog = (yVal - probabilityHeightRange.x) / (probabilityHeightRange.y - probabilityHeightRange.x);
            return Mathf.Lerp(0f, maxProbability, prog);
        }
        else
        {
            return maxProbability;
        }
    }
}

[System.Serializable]
public class PositionPlaceInputPickup : PositionPlaceInput
{
    public PickupType pickupType;
}

[System.Serializable]
public class PositionPlaceInputWindBlower : PositionPlaceInput
{
    public bool isPushing;
}
