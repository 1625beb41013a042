/*
 * Base for components that render a Line. It creates the Line lazily and forwards anchor changes
 * to it. BuildCollider widens the line into two vertices per point and passes them to
 * GridMesh.BuildCollider to form a PolygonCollider2D outline.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LineComponent : MonoBehaviour {
  private Line _line;
  private LineAnchor _lineAnchor;

  public Line line {
    get {
      // Created on first access, so line is never null for callers.
      if (_line == null) _line = new Line();
      return _line;
    }
    set {
      _line = value;
    }
  }
  public LineAnchor lineAnchor {
    get { return _lineAnchor; }
    set {
      _lineAnchor = value;
      // Changing the anchor switches how the Line places vertices on either side of each point.
      line.SetAnchorHandler(value);
    }
  }
  public abstract bool isGenerated { get; }
  public abstract bool isDynamic { get; set; }
  public abstract bool flipX { get; set; }
  public abstract bool flipY { get; set; }
  public abstract void Init(SpriteRenderer spriteRenderer);

  public void BuildCollider(PolygonCollider2D pCollider, float width, List<Vector3> vertices, List<Vector2> points) {
    vertices.Clear();
    // Two slots per point match the 2i and 2i+1 layout that PositionVerticesAlongLine writes.
    for (int count = line.numPoints * 2, i = 0; i < count; i++) vertices.Add(Vector3.zero);
    line.PositionVerticesAlongLine(vertices, width);
    GridMesh.BuildCollider(pCollider, vertices, points);
  }
}
