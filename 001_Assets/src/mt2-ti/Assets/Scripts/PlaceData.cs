/*
 * Placement records that apply stored layout values to a GameObject through one abstract Place
 * call. Simple records set a 2D position and a z-axis rotation. Line and wall records push their
 * point list into a line component, and flipY also switches the anchor from left to right. The
 * wall record then copies the component's centers back into itself. The wind blower record places
 * itself, then configures its blower.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PlaceData
{
    public abstract void Place(GameObject go);
}

public class PlaceDataSimple : PlaceData
{
    public Vector2 position;
    public float angle;

    public PlaceDataSimple()
    {
    }

    public override void Place(GameObject go)
    {
        go.transform.position = position;
        // Only the z axis turns, so an angle of 90 gives a quarter turn within the 2D plane.
        go.transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }
}

public class PlaceDataLine : PlaceData
{
    public List<Vector2> points;
    public bool flipY;

    public PlaceDataLine()
    {
    }

    public override void Place(GameObject go)
    {
        // Place expects the object to carry a LineComponent.
        LineComponent line = go.GetComponent<LineComponent>();
        line.lineAnchor = flipY? LineAnchor.Right : LineAnchor.Left;
        line.flipY = flipY;
        line.line.Clear();
        line.line.SetPoints(points.ToArray());
    }
}

public class PlaceDataWallSurface : PlaceData
{
    public List<Vector2> points;
    public bool flipY;
    public Vector2 centerStart;
    public Vector2 centerEnd;
    public WallType wallType;

    public PlaceDataWallSurface()
    {
    }

    public override void Place(GameObject go)
    {
        TiledLine line = go.GetComponent<TiledLine>();
        line.lineAnchor = flipY? LineAnchor.Right : LineAnchor.Left;
        line.flipY = flipY;
        line.line.Clear();
        line.line.SetPoints(points.ToArray());
        // These fields are overwritten during Place, after the new points are set.
        centerStart = line.centerStart;
        centerEnd = line.centerEnd;
    }
}

public class PlaceDataPickup : PlaceDataSimple
{
    public PickupType pickupType;

    public PlaceDataPickup()
    {
    }

    public override void Place(GameObject go)
    {
        base.Place(go);
    }
}

public class PlaceDataWindBlower : PlaceDataSimple
{
    public bool isPush;

    public PlaceDataWindBlower()
    {
    }

    public override void Place(GameObject go)
    {
        // Position and rotation are applied first, then push mode, then the distance update.
        base.Place(go);
        WindBlower wb = go.GetComponent<WindBlower>();
        wb.SetIsPush(isPush);
        wb.UpdateDistance();
    }
}
