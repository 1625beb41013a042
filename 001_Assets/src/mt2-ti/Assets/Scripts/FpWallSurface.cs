/*
 * Lays surface strips along both walls of a zone, then cuts each wall edge into collider segments
 * that match those strips. Process sets up every WallLineInput over the zone's height span and
 * feeds each one the edge points in order. It places the resulting data and only then runs the
 * collider pass, which reads each line's placeData start and end. The colliders are appended to
 * each edge's wallColliders list for the caller to build.
 */
using UnityEngine;

[System.Serializable]
public class FpWallSurface : FillProcessor
{
    /// <summary>
    /// Passed to Setup as a positive value for left lines and negated for right lines; the collider
    /// pass applies the opposite sign.
    /// </summary>
    public const float wallOffset = .05f;
    public WallLineInput[] leftLines;
    public WallLineInput[] rightLines;

    public FpWallSurface()
    {
    }

    public override void Reset()
    {
    }

    public override void Process(ZoneWallData zoneWallData)
    {
        float yBottom = zoneWallData.leftEdgeData.edgePoints[0].y;
        float yTop = zoneWallData.leftEdgeData.edgePoints[zoneWallData.leftEdgeData.edgePoints.Count - 1].y;

        for (int i = 0; i < leftLines.Length; i++)
        {
            leftLines[i].Setup(yBottom, yTop, wallOffset, true);
        }

        for (int i = 0; i < rightLines.Length; i++)
        {
            rightLines[i].Setup(yBottom, yTop, -wallOffset, false);
        }

        // Point indices are counted on the left edge, and the same index is handed to the right
        // lines.
        for (int pointIndex = 0; pointIndex < zoneWallData.leftEdgeData.edgePoints.Count; pointIndex++)
        {
            for (int i = 0; i < leftLines.Length; i++)
            {
                leftLines[i].Process(zoneWallData.leftEdgeData, pointIndex);
            }

            for (int i = 0; i < rightLines.Length; i++)
            {
                rightLines[i].Process(zoneWallData.rightEdgeData, pointIndex);
            }
        }

        for (int i = 0; i < leftLines.Length; i++)
        {
            Place(leftLines[i].placeData);
        }

        for (int i = 0; i < rightLines.Length; i++)
        {
            Place(rightLines[i].placeData);
        }

        ProcessSecondPass(zoneWallData);
    }

    void ProcessSecondPass(ZoneWallData zoneWallData)
    {
        ProcessColliders(zoneWallData.leftEdgeData, leftLines, true);
        ProcessColliders(zoneWallData.rightEdgeData, rightLines, false);
    }

    void ProcessColliders(WallEdgeData wallEdgeData, WallLineInput[] wallSurfaces, bool isLeft)
    {
        // A tolerance, so a point lying within 0.001 below a boundary already counts as having
        // reached it.
        float pointOffset = .001f;

        Vector2 offset = new Vector2(isLeft? -wallOffset : wallOffset, 0f);

        int surfacesCounter = 0;
        bool start = true;

        // Each edge starts with a collider of its base wall type. With no surfaces, this stays the
        // only collider and takes every point.
        WallColliderData wallCollider = AddWallColliderData(wallEdgeData, isLeft, wallEdgeData.baseWallType);

        float checkVal = 0f;
        bool hasSurface = wallSurfaces.Length > 0;
        if (hasSurface)
        {
            checkVal = wallSurfaces[0].placeData.centerStart.y;
        }
        else
        {
            checkVal = wallEdgeData.edgePoints[wallEdgeData.edgePoints.Count - 1].y;
        }

        for (int i = 0; i < wallEdgeData.edgePoints.Count; i++)
        {
            Vector2 p = wallEdgeData.edgePoints[i];
            // Example: one surface from y 10 to 20 and points at 0, 5, 12, 18 and 25 give a base
            // collider from 0 to 10, a surface collider from 10 to 20, and a base collider from 20
            // onward. At most one boundary is handled per point, and surfaces are read in array
            // order.
            if (p.y + pointOffset > checkVal && hasSurface)
            {
                if (start)
                {
                    // The boundary point closes the current collider and also opens the next one,
                    // so neighbouring segments share an end point.
                    wallCollider.edgePoints.Add(wallSurfaces[surfacesCounter].placeData.centerStart + offset);
                    wallCollider = AddWallColliderData(wallEdgeData, isLeft, wallSurfaces[surfacesCounter].wallType);
                    wallCollider.edgePoints.Add(wallSurfaces[surfacesCounter].placeData.centerStart + offset);
                    checkVal = wallSurfaces[surfacesCounter].placeData.centerEnd.y;
                    start = false;
                }
                else
                {
                    wallCollider.edgePoints.Add(wallSurfaces[surfacesCounter].placeData.centerEnd + offset);
                    wallCollider = AddWallColliderData(wallEdgeData, isLeft, wallEdgeData.baseWallType);
                    wallCollider.edgePoints.Add(wallSurfaces[surfacesCounter].placeData.centerEnd + offset);
                    surfacesCounter++;
                    if (surfacesCounter < wallSurfaces.Length)
                    {
                        checkVal = wallSurfaces[surfacesCounter].placeData.centerStart.y;
                    }
                    else
                    {
                        // After the last surface, the threshold is moved above the edge top so no
                        // further boundary fires.
                        checkVal = wallEdgeData.edgePoints[wallEdgeData.edgePoints.Count - 1].y + 10f;
                    }
                    
                    start = true;
                }
            }

            wallCollider.edgePoints.Add(p);
        }
    }

    /// <summary>
    /// Creates a collider entry and appends it to the edge's list, keeping the segments in the
    /// order they were opened.
    /// </summary>
    WallColliderData AddWallColliderData(WallEdgeData wallEdgeData, bool isLeft, WallType wallType)
    {
        WallColliderData wallCollider = new WallColliderData();
        wallCollider.isLeft = isLeft;
        wallCollider.wallType = wallType;
        wallEdgeData.wallColliders.Add(wallCollider);
        return wallCollider;
    }
}
