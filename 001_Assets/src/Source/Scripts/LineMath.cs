using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class LineMath {
    /// <summary>
    /// Samples the X coordinate from a polyline
    /// </summary>
    /// <param name="points">An ordered list of vectors along the line, starting from lesser Y coordinate</param>
    /// <param name="yVal">The Y coordinate of the point we need to sample</param>
    /// <param name="xVal">The output X coordinate</param>
    /// <returns>True if sampling was successful</returns>
    public static bool SampleXOnLine(IList<Vector2> points, float yVal, out float xVal)
    {
        xVal = 0;

        // Points must be in ascending y. Outside that range xVal stays 0 and the result is false.
        if (yVal < points[0].y || yVal > points[points.Count - 1].y)
        {
            // Input is outside of range of y
            return false;
        }

        for (int i = 1; i < points.Count; i++)
        {
            // The 0.001 tolerance makes a yVal on a vertex use the segment ending at that vertex.
            if (points[i].y > yVal - 0.001f)
            {
                Vector2 diff = points[i] - points[i - 1];
                float angle = Mathf.Atan2(diff.y, diff.x);
                float relativeY = yVal - points[i - 1].y;
                // relativeY / tan(angle) equals relativeY * dx / dy. For the segment (0,0)-(2,4)
                // and yVal 1, that gives x = 0.5. A flat segment returns its start x.
                xVal = points[i - 1].x + (diff.y == 0 ? 0 : relativeY / Mathf.Tan(angle));
                return true;
            }
        }

        return false;
    }



    /// <summary>
    /// Samples the normal to a polyline at a specific 'Y' coordinate
    /// </summary>
    /// <param name="points">A list of ordered vectors along the line, starting from lesser Y coordinate</param>
    /// <param name="yVal">The Y coordinate of the point we need to sample</param>
    /// <param name="normal">The sampled normal</param>
    /// <returns>True if sampling was successful</returns>
    public static bool SampleNormalOnLine(IList<Vector2> points, float yVal, bool flip, out Vector2 normal)
    {
        normal = Vector2.zero;

        if (yVal < points[0].y || yVal > points[points.Count - 1].y)
        {
            // Input is outside of range of y
            return false;
        }

        for (int i = 1; i < points.Count; i++)
        {
            // Strict comparison: a yVal equal to the last point's y passes the range check but
            // matches no segment, so the result is false.
            if (points[i].y > yVal)
            {
                if (i == 1)
                {
                    // On the first segment the start point has no previous neighbour. With only
                    // two points, the end has no next neighbour either, so each uses its one-sided
                    // perpendicular.
                    normal = (GetNextPerp(points, i - 1, flip) + (points.Count == 2 ? GetPrevPerp(points, i, flip) : GetAveragePerp(points, i, flip))).normalized;
                    return true;
                }
                else if (i == points.Count - 1)
                {
                    normal = (GetPrevPerp(points, i, flip) + GetAveragePerp(points, i - 1, flip)).normalized;
                    return true;
                }
                
                normal = (GetAveragePerp(points, i, flip) + GetAveragePerp(points, i - 1, flip)).normalized;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ptIndex needs a point on both sides.
    /// </summary>
    public static Vector2 GetAveragePerp(IList<Vector2> points, int ptIndex, bool flip = false)
    {
        return (GetPrevPerp(points, ptIndex, flip) + GetNextPerp(points, ptIndex, flip)).normalized;
    }
    public static Vector2 GetPrevPerp(IList<Vector2> points, int ptIndex, bool flip = false)
    {
        Vector2 prevDiff = points[ptIndex - 1] - points[ptIndex];
        // (prev.y, -prev.x) rotates the backward vector. This gives the same side as GetNextPerp:
        // for a forward direction of (0,1), both return (-1,0).
        Vector2 perp = new Vector2(prevDiff.y, -1f*prevDiff.x).normalized;
        return perp * (flip ? -1f : 1f);
    }

    public static Vector2 GetNextPerp(IList<Vector2> points, int ptIndex, bool flip = false)
    {
        Vector2 nextDiff = (points[ptIndex + 1] - points[ptIndex]).normalized;
        Vector2 perp = new Vector2(-1f*nextDiff.y, nextDiff.x);
        return perp * (flip ? -1f : 1f);
    }
}
