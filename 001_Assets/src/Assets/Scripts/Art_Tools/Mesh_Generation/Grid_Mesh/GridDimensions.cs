/// <summary>
/// Pairs a float width and height with integer vertex-grid width and height, all set together by
/// the constructor.
/// </summary>
public struct GridDimensions {
  public float width;
  public float height;
  public int vertexGridWidth;
  public int vertexGridHeight;

  public GridDimensions(float width, float height, int vertexGridWidth, int vertexGridHeight) {
    this.width = width;
    this.height = height;
    this.vertexGridWidth = vertexGridWidth;
    this.vertexGridHeight = vertexGridHeight;
  }
}
