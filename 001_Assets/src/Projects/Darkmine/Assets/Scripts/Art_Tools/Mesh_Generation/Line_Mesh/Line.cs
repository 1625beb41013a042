/*
 * A 2D polyline that caches cumulative arc lengths, answers queries by distance and widens itself
 * into vertex pairs. SetPoints and Clear recompute the lengths, then raise onLineUpdated when the
 * point count changes or onPointsUpdated when only the positions move. PositionVerticesAlongLine
 * writes two vertices per point at indices 2i and 2i+1, using the placement picked by
 * SetAnchorHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Line {
  /// <summary>
  /// Small offset that keeps distance lookups just inside segment boundaries.
  /// </summary>
  private const float _safetyNudge = 0.0001f;
  private Vector2[] _points;
  public event Action onLineUpdated = () => {};
  public event Action onPointsUpdated = () => {};
  private Action<int, Vector2, List<Vector3>, float> _placeVertsAlongDir;

  /// <summary>
  /// Entry k is the length from point 0 to point k; points (0,0), (3,0), (3,4) give [0, 3, 7] with
  /// magnitude 7.
  /// </summary>
  public List<float> magnitudes;

  public Line() {
    magnitudes = new List<float>();
    _placeVertsAlongDir = PlaceVertsAlongDirCenter;
  }

  public float magnitude { get; private set; }
  public int numPoints {
    get { return _points == null ? 0 : _points.Length; }
  }

  public Vector2[] GetPointsClone() {
    return (Vector2[])_points.Clone();
  }

  public Vector2 this[int i] {
    get {
      return _points[i];
    }
  }

  public void SetPoints(Vector2[] points) {
    // A null point array counts as a count change, so the first SetPoints raises onLineUpdated.
    var updatedNumPoints = _points == null || _points.Length != points.Length;
    _points = points;
    UpdateMagnitude();
    if (updatedNumPoints) {
      onLineUpdated();
    } else {
      onPointsUpdated();
    }
  }

  public void Clear() {
    _points = new Vector2[0];
    UpdateMagnitude();
    onLineUpdated();
  }

  private void UpdateMagnitude() {
    var sum = 0f;
    magnitudes.Clear();
    if (_points.Length > 0) magnitudes.Add(0);
    for (int i = 0; i < _points.Length - 1; i++) {
      sum += (_points[i + 1] - _points[i]).magnitude;
      magnitudes.Add(sum);
    }
    magnitude = sum;
  }

  /// <summary>
  /// Cuts the line at each ascending distance. Each sequence starts at the previous cut, includes
  /// the original points before the cut, and ends at the cut point. With the points above and
  /// distances [5], the result is (0,0), (3,0), then about (3,2).
  /// </summary>
  public void GetPointSequences(List<float> distances, List<Vector2>[] pointSequences) {
    var pointIndex = 0;
    var prevPoint = _points[pointIndex]; pointIndex++;
    for (int i = 0; i < distances.Count; i++) {
      if (pointSequences[i] == null) pointSequences[i] = new List<Vector2>();
      pointSequences[i].Clear();
      pointSequences[i].Add(prevPoint);
      while (magnitudes[pointIndex] + _safetyNudge < distances[i]) {
        pointSequences[i].Add(_points[pointIndex]);
        pointIndex++;
      }
      if (pointIndex < _points.Length) {
        prevPoint = GetPointOnLine(distances[i] - _safetyNudge);
        pointSequences[i].Add(prevPoint);
      }
    }
  }

  /// <summary>
  /// Walks segments until the running length reaches the distance, then interpolates. For distance
  /// 5 on the points above, 4.9999 falls in the second segment and gives (3, 1.9999). Past the end,
  /// or with fewer than two points, the result is Vector2.zero.
  /// </summary>
  public Vector2 GetPointOnLine(float distance) {
    var pointOnCurve = Vector2.zero;
    if (distance > 0) distance -= _safetyNudge;
    var sum = 0f;
    for (int i = 0; i < _points.Length - 1; i++) {
      sum += (_points[i + 1] - _points[i]).magnitude;
      if (sum >= distance) {
        var dir = _points[i + 1] - _points[i];
        var mag = dir.magnitude;
        var dist = distance - sum + mag;
        pointOnCurve = _points[i] + dir.normalized * dist;
        break;
      }
    }
    return pointOnCurve;
  }

  public void SetAnchorHandler(LineAnchor lineAnchor) {
    // Unlisted anchors leave the current placement unchanged.
    switch (lineAnchor) {
    default:
      break;
    case LineAnchor.Center:
      _placeVertsAlongDir = PlaceVertsAlongDirCenter;
      break;
    case LineAnchor.Right:
      _placeVertsAlongDir = PlaceVertsAlongDirRight;
      break;
    case LineAnchor.Left:
      _placeVertsAlongDir = PlaceVertsAlongDirLeft;
      break;
    }
  }

  public void PositionVerticesAlongLine(List<Vector3> vertices, float width, LineAnchor lineAnchor = LineAnchor.Center) {
    var halfWidth = width / 2f;
    // End points use the perpendicular of their single neighbouring segment, and interior points
    // use an averaged perpendicular.
    _placeVertsAlongDir(0, LineMath.GetNextPerp(_points, 0), vertices, halfWidth);
    for (int i = 1; i < numPoints - 1; i++) {
      var dir = LineMath.GetAveragePerp(_points, i);
      _placeVertsAlongDir(i, dir, vertices, halfWidth);
    }
    var idx = numPoints - 1;
    _placeVertsAlongDir(idx, LineMath.GetPrevPerp(_points, idx), vertices, halfWidth);
  }

  private void PlaceVertsAlongDirCenter(int centerIndex, Vector2 dir, List<Vector3> vertices, float halfWidth) {
    // Centre anchoring places one vertex halfWidth to each side of the point.
    dir = dir.normalized * halfWidth;
    var idx = centerIndex * 2;
    vertices[idx] = _points[centerIndex] - dir;
    vertices[idx + 1] = _points[centerIndex] + dir;
  }

  private void PlaceVertsAlongDirLeft(int centerIndex, Vector2 dir, List<Vector3> vertices, float halfWidth) {
    // Left and Right average the perpendicular with -right and rescale to the full width, with one
    // vertex kept on the point; dir (0,1) becomes about (-0.71, 0.71) times the width.
    dir = ((dir - Vector2.right) / 2f).normalized * 2f * halfWidth;
    var idx = centerIndex * 2;
    vertices[idx] = _points[centerIndex];
    vertices[idx + 1] = _points[centerIndex] + dir;
  }

  private void PlaceVertsAlongDirRight(int centerIndex, Vector2 dir, List<Vector3> vertices, float halfWidth) {
    dir = ((dir - Vector2.right) / 2f).normalized * 2f * halfWidth;
    var idx = centerIndex * 2;
    vertices[idx] = _points[centerIndex] - dir;
    vertices[idx + 1] = _points[centerIndex];
  }
}
