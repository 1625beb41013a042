/*
 * Turns a wall edge polyline into a closed PolygonCollider2D path. Two extra points are placed at
 * x = −20 or +20, on the outer side, at the first and last edge heights. yMin and yMax read the
 * first and last points of the buffer, so they are valid only after Place has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallCollider : MonoBehaviour
{
    public bool isLeft { get; private set; }
    public float yMin => this._pointsBuffer[0].y;
    public float yMax => this._pointsBuffer[this._pointsBuffer.Length - 1].y;

    private const float width = 20f;
    private PolygonCollider2D _polygonCollider2D;
    private Vector2[] _pointsBuffer;

    private void Awake()
    {
        this._polygonCollider2D = GetComponent<PolygonCollider2D>();
        this._polygonCollider2D.gameObject.layer = (int)CollisionLayer.Wall;
    }

    /// <summary>
    /// Five edge points make a seven-point path: the outer corner, the five edge points, then the
    /// second outer corner. The point array is reused when the collider already holds that many
    /// points.
    /// </summary>
    public void Place(List<Vector2> edgePoints, bool isLeft, string tag, PhysicsMaterial2D physicsMaterial2D)
    {
        this.isLeft = isLeft;
        float firstX = isLeft ? -width : width;
        this.tag = tag;
        int totalPointCount = edgePoints.Count + 2;
        if (totalPointCount != this._polygonCollider2D.GetTotalPointCount() || this._pointsBuffer == null)
        {
            this._pointsBuffer = new Vector2[totalPointCount];
        }
        // point a - top
        this._pointsBuffer[0] = new Vector2(firstX, edgePoints[0].y);
        for (int i = 0; i < edgePoints.Count; i++)
        {
            this._pointsBuffer[i + 1] = edgePoints[i];
        }
        // point last - bottom
        this._pointsBuffer[totalPointCount - 1] = new Vector2(firstX, edgePoints[edgePoints.Count - 1].y);

        // Only a change of material switches the collider off before it is switched back on. The
        // new path is set after that.
        if (this._polygonCollider2D.sharedMaterial != physicsMaterial2D)
        {
            this._polygonCollider2D.sharedMaterial = physicsMaterial2D;
            this._polygonCollider2D.enabled = false;
        }
        this._polygonCollider2D.enabled = true;
        this._polygonCollider2D.SetPath(0, this._pointsBuffer);
    }
}
