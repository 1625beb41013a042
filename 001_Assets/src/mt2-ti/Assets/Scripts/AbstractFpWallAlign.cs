/*
 * Places a configured list of items along a zone's walls. Process walks _items. For each one,
 * ProcessItem rolls its probability and picks an x on the left edge, on the right edge, or midway
 * between them at the item's height. It then fills a PlaceDataSimple that Process hands to Place.
 * Subclasses assign _items first and may override ProcessItem to fill a richer PlaceData subtype.
 */
using UnityEngine;

public class AbstractFpWallAlign : FillProcessor
{
    /// <summary>
    /// Subclasses set this in their Process override; while it is null, the base Process places
    /// nothing.
    /// </summary>
    protected PositionPlaceInput[] _items;

    public AbstractFpWallAlign()
    {
    }

    public override void Reset()
    {
    }

    public override void Process(ZoneWallData zoneWallData)
    {
        if (_items == null) return;

        for (int i = 0; i < _items.Length; i++)
        {
            PlaceDataSimple pd = new PlaceDataSimple();
            if (ProcessItem(i, pd, zoneWallData))
            {
                Place(pd);
            }
        }
    }

    public virtual bool ProcessItem(int index, PlaceDataSimple placeDataSimple, ZoneWallData zoneWallData)
    {
        PositionPlaceInput item = _items[index];

        // Item heights are relative to the shared yBase. For example, yBase 100 and heigth 20 give
        // yVal 120, and that absolute value is also what the probability check sees.
        float yVal = FillProcessor.yBase + item.heigth;

        // check probability
        if (!item.PlaceCheck(yVal))
        {
            return false;
        }

        // place data
        float x = 0f;
        Vector2 normal = Vector2.zero;

        switch (item.wallAnchor)
        {
            case WallAnchor.Left:
                LineMath.SampleXOnLine(zoneWallData.leftEdgeData.edgePoints.ToArray(), yVal, out x);
                x += item.offset;
                if (item.orientAlongWall)
                {
                    LineMath.SampleNormalOnLine(zoneWallData.leftEdgeData.edgePoints.ToArray(), yVal, true, out normal);
                    // The angle is in degrees from the sampled wall normal; a normal of (0, 1)
                    // gives 90.
                    placeDataSimple.angle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg;
                }
            break;
            case WallAnchor.Right:
                LineMath.SampleXOnLine(zoneWallData.rightEdgeData.edgePoints.ToArray(), yVal, out x);
                // The offset is subtracted on the right edge where it is added on the left, so it
                // points the opposite way on this side.
                x -= item.offset;
                if (item.orientAlongWall)
                {
                    LineMath.SampleNormalOnLine(zoneWallData.rightEdgeData.edgePoints.ToArray(), yVal, false, out normal);
                    placeDataSimple.angle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg;
                }
            break;
            case WallAnchor.Center:
                float xLeft = 0f;
                LineMath.SampleXOnLine(zoneWallData.leftEdgeData.edgePoints.ToArray(), yVal, out xLeft);
                LineMath.SampleXOnLine(zoneWallData.rightEdgeData.edgePoints.ToArray(), yVal, out x);
                // The midpoint of both edges plus the offset: edges at -5 and 5 with offset 1 give
                // x = 1. Centered items get no angle.
                x = item.offset + ((x + xLeft) / 2f);
            break;
        }
                        

        placeDataSimple.position = new Vector2(x, yVal);

        return true;
    }
}
