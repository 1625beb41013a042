/*
 * Holds the data types of wall generation. WallData is an asset describing one wall section by its
 * height, x formula, sprite data and base type. WallEdgeData keeps one side's edge points and
 * collider pieces, and WallLineInput picks out the edge points that fall inside its height window.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallData : ScriptableObject
{
    public int height = 10;
    public WallFormula wallFormula;
    public GeneratedSpriteData generatedSpriteData;
    public WallType baseWallType;
}

public class WallColliderData
{
    public List<Vector2> edgePoints;
    public bool isLeft;
    public WallType wallType;

    public WallColliderData()
    {
        this.edgePoints = new List<Vector2>();
    }
}

public class WallEdgeData
{
    public List<Vector2> edgePoints;
    public List<WallColliderData> wallColliders;
    public WallType baseWallType;

    public WallEdgeData()
    {
        this.edgePoints = new List<Vector2>();
        this.wallColliders = new List<WallColliderData>();
    }

    /// <summary>
    /// Clearing also resets the base type to None, so a reused object keeps nothing from before.
    /// </summary>
    public void Clear()
    {
        this.edgePoints.Clear();
        this.wallColliders.Clear();
        this.baseWallType = WallType.None;
    }
}

[System.Serializable]
public class WallLineInput
{
    public float startHeight;
    public float length;
    public WallType wallType;

    public PlaceDataWallSurface placeData => this._placeData;

    private Vector2 _wallOffset;
    private bool _isLeft;
    private float _realStartHeight;
    private PlaceDataWallSurface _placeData;

    public WallLineInput() { }

    /// <summary>
    /// Must be called before Process, which adds to the list made here. The window starts at
    /// FillProcessor.yBase plus startHeight. Left walls get their placement flipped in Y.
    /// </summary>
    public void Setup(float lineStart, float lineEnd, float wallOffset, bool isLeft)
    {
        this._placeData = new PlaceDataWallSurface();
        this._realStartHeight = FillProcessor.yBase + startHeight;
        this._wallOffset = new Vector2(wallOffset, 0f);
        this._placeData.flipY = isLeft;
        this._placeData.points = new List<Vector2>();
        this._placeData.wallType = this.wallType;
    }

    /// <summary>
    /// Both bounds are exclusive. With yBase 100, startHeight 5 and length 10, points strictly
    /// between 105 and 115 are kept and moved by the wall offset in x.
    /// </summary>
    public void Process(WallEdgeData wallEdgeData, int index)
    {
        Vector2 edgePoint = wallEdgeData.edgePoints[index];
        // in range
        if (edgePoint.y > this._realStartHeight
            && edgePoint.y < this._realStartHeight + this.length)
        {
            this._placeData.points.Add(edgePoint + this._wallOffset);
        }
    }
}
