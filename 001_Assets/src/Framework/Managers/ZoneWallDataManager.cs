/*
 * Keeps the wall data of each zone in arrival order, keyed by the truncated y of the first point
 * on its left edge, and answers per-height queries for wall x, centre and normals. When a zone
 * arrives, onHeightIncrease is raised with the y of its topmost left point. Game cleanup drops all
 * zones. With no zone covering a height, the queries return fixed defaults: x at −1 and +1, and
 * normals pointing right and left. GetWallVerticesInRange strings the stored edge points between
 * two heights into one polyline.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZoneWallData
{
    public WallEdgeData leftEdgeData;
    public WallEdgeData rightEdgeData;

    public ZoneWallData()
    {
        this.leftEdgeData = new WallEdgeData();
        this.rightEdgeData = new WallEdgeData();
    }

    public void Clear()
    {
        this.leftEdgeData.Clear();
        this.rightEdgeData.Clear();
    }
}

public class ZoneWallDataManager : MonoBehaviour
{
    /// <summary>
    /// The empty default delegate lets the event be raised when nothing has subscribed.
    /// </summary>
    public static event System.Action<int> onHeightIncrease = delegate (int a) { };

    private List<int> _zoneWallDataOrigins;
    private List<ZoneWallData> _zoneWallDataCollection;

    public ZoneWallDataManager()
    {
    }

    void Awake()
    {
        this._zoneWallDataOrigins = new List<int>();
        this._zoneWallDataCollection = new List<ZoneWallData>();
    }

    void OnEnable()
    {
        EventManager.onGameCleanup += this.OnGameCleanup;
        EventManager.onCameraMove += this.OnCameraMove;
        ZoneManager.onZoneWallDataCreated += this.OnZoneWallDataCreated;
    }

    void OnCameraMove(Frustum2D frustum)
    {
    }

    void OnDisable()
    {
        EventManager.onGameCleanup -= this.OnGameCleanup;
        EventManager.onCameraMove -= this.OnCameraMove;
        ZoneManager.onZoneWallDataCreated -= this.OnZoneWallDataCreated;
    }

    /// <summary>
    /// Needs at least one left edge point. The origin and the reported top are truncated to int.
    /// </summary>
    private void OnZoneWallDataCreated(ZoneWallData zoneWallData)
    {
        int origin = (int)zoneWallData.leftEdgeData.edgePoints[0].y;
        this._zoneWallDataOrigins.Add(origin);
        this._zoneWallDataCollection.Add(zoneWallData);

        int destination = (int)zoneWallData.leftEdgeData.edgePoints[zoneWallData.leftEdgeData.edgePoints.Count - 1].y;
        onHeightIncrease(destination);
    }

    private void OnGameCleanup()
    {
        this._zoneWallDataOrigins.Clear();
        this._zoneWallDataCollection.Clear();
    }

    /// <summary>
    /// Gives −1 when no stored zone starts below the height.
    /// </summary>
    public float GetXLeft(float height)
    {
        ZoneWallData zoneWallData = this.GetZoneWallData(height);
        float xLeft = -1;
        if (zoneWallData != null)
        {
            LineMath.SampleXOnLine(zoneWallData.leftEdgeData.edgePoints, height, out xLeft);
        }
        return xLeft;
    }

    /// <summary>
    /// Gives +1 when no stored zone starts below the height.
    /// </summary>
    public float GetXRight(float height)
    {
        ZoneWallData zoneWallData = this.GetZoneWallData(height);
        float xRight = 1;
        if (zoneWallData != null)
        {
            LineMath.SampleXOnLine(zoneWallData.rightEdgeData.edgePoints, height, out xRight);
        }
        return xRight;
    }

    /// <summary>
    /// With no zone data this averages −1 and +1, which is 0.
    /// </summary>
    public float GetXCenter(float height)
    {
        return (this.GetXLeft(height) + this.GetXRight(height)) / 2;
    }

    public Vector2 GetNormalLeft(float height)
    {
        ZoneWallData zoneWallData = this.GetZoneWallData(height);
        var normal = Vector2.right;
        if (zoneWallData != null)
        {
            LineMath.SampleNormalOnLine(zoneWallData.leftEdgeData.edgePoints, height, false, out normal);
        }
        return normal;
    }

    public Vector2 GetNormalRight(float height)
    {
        ZoneWallData zoneWallData = this.GetZoneWallData(height);
        var normal = -1 * Vector2.right;
        if (zoneWallData != null)
        {
            LineMath.SampleNormalOnLine(zoneWallData.rightEdgeData.edgePoints, height, false, out normal);
        }
        return normal;
    }

    /// <summary>
    /// Scans from the newest zone backwards and takes the first whose origin is strictly below the
    /// height, so a height equal to an origin belongs to the zone before. This yields the highest
    /// matching zone only when zones arrive in rising order.
    /// </summary>
    private ZoneWallData GetZoneWallData(float height)
    {
        ZoneWallData zoneWallData = null;
        for (int i = this._zoneWallDataOrigins.Count - 1; i >= 0; i--)
        {
            if (height > this._zoneWallDataOrigins[i])
            {
                zoneWallData = this._zoneWallDataCollection[i];
                break;
            }
        }
        return zoneWallData;
    }

    /// <summary>
    /// The polyline starts with a point sampled at bottom and ends with one sampled at top. In
    /// between, y jumps to each stored edge point above it and that point is added, until a point
    /// reaches top. The 0.01 step then moves y past the last point of a zone into the next one.
    /// Left vertices move by +hOffset in x and right vertices by −hOffset.
    /// </summary>
    public List<Vector2> GetWallVerticesInRange(bool isLeft, float bottom, float top, float hOffset = 0)
    {
        Vector2 hVec = new Vector2(isLeft ? hOffset : -hOffset, 0);
        var verts = new List<Vector2>();
        var baseX = isLeft ? this.GetXLeft(bottom) : this.GetXRight(bottom);
        verts.Add(new Vector2(baseX, bottom) + hVec);

        for (float y = bottom; y < top; y += .01f)
        {
            var zoneWallData = this.GetZoneWallData(y);
            if (zoneWallData == null) continue;
            var wallEdgeData = isLeft ? zoneWallData.leftEdgeData : zoneWallData.rightEdgeData;
            for (int j = 0; j < wallEdgeData.edgePoints.Count; j++)
            {
                if (wallEdgeData.edgePoints[j].y > y)
                {
                    y = wallEdgeData.edgePoints[j].y;
                    if (y >= top)
                    {
                        break;
                    }
                    verts.Add(wallEdgeData.edgePoints[j] + hVec);
                }
            }
        }

        var lastX = isLeft ? this.GetXLeft(top) : this.GetXRight(top);
        verts.Add(new Vector2(lastX, top) + hVec);
        return verts;
    }
}
