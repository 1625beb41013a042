/*
 * Fills SpriteMeshData with regular grid meshes and with three-column wall strips, and turns
 * paired line vertices into a collider path. Generate places (nWidth+1)×(nHeight+1) vertices
 * centred on the origin, indexed column-major, with UVs from 0 to 1 that can be flipped.
 * GenerateUsingSprite sizes that grid from the sprite and can remap its UVs into the sprite's
 * texture rect. GenerateForWall builds a row-major strip and passes x positions to the next wall
 * through inputNext, so consecutive walls blend. Each generator first sizes the lists with
 * SetupSpriteMeshData and then writes into them by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridMesh {
  public static void GenerateUsingSprite(SpriteMeshData data, int nWidth, int nHeight, GridSpriteInput spriteInput, bool adjustToTextureRect) {
    // Mesh size is the sprite's bounds scaled by its scale, per axis.
    var width = spriteInput.spriteBounds.size.x * spriteInput.spriteScale.x;
    var height = spriteInput.spriteBounds.size.y * spriteInput.spriteScale.y;
    Generate(data, nWidth, nHeight, width, height, spriteInput.flipX, spriteInput.flipY);
    if (adjustToTextureRect) AdjustToTextureRect(data, spriteInput);
  }

  public static void Generate(SpriteMeshData data, int nWidth, int nHeight, float width, float height, bool flipX, bool flipY) {
    TexCoordsDelegate texCoordsHandler = null;
    // The UV function is chosen once here rather than tested for each vertex.
    if (!flipX && !flipY) texCoordsHandler = GetTexCoords;
    else if (flipX && flipY) texCoordsHandler = GetTexCoordsFlipXY;
    else if (flipX) texCoordsHandler = GetTexCoordsFlipX;
    else texCoordsHandler = GetTexCoordsFlipY;

    var dimensions = GenerateGridDimensions(nWidth, nHeight, width, height);
    var numVertices = dimensions.vertexGridWidth * dimensions.vertexGridHeight;

    SetupSpriteMeshData(numVertices, data);

    var triangleIndex = 0;
    for (int x = 0; x < dimensions.vertexGridWidth; x++) {
      for (int y = 0; y < dimensions.vertexGridHeight; y++) {
        // Column-major index: with nHeight 2 there are 3 vertices per column, so vertex (1,2)
        // lands at 1*3+2 = 5.
        var vertIndex = x * dimensions.vertexGridHeight + y;

        data.texCoords[vertIndex] = texCoordsHandler(dimensions, x, y);

        var pos = Vector3.zero;
        // Step is width divided by the cell count; width 4 with nWidth 2 gives x positions -2, 0
        // and 2. nWidth and nHeight must be at least 1, or the step divides by zero.
        pos.x = -dimensions.width * 0.5f + (dimensions.width / (dimensions.vertexGridWidth - 1)) * x;
        pos.y = -dimensions.height * 0.5f + (dimensions.height / (dimensions.vertexGridHeight - 1)) * y;
        data.vertices[vertIndex] = pos;

        // Emits the two triangles of the cell whose lower-left corner is this vertex; the last row
        // and the last column emit none.
        GenerateTriangleIndices(data, dimensions, x, y, ref triangleIndex);
      }
    }
  }

  public static WallGeneratorInput GenerateForWall(WallMeshData wallMeshData, WallData wallData, WallGeneratorInput inputPrev, WallGeneratorInput inputNext) {
    var data = wallMeshData.spriteMeshData;

    var nHeight = wallData.height * Singleton<WallSettings>.inst.Subdivisions;

    // Two cells across give three vertex columns over a fixed width of 12; there is one row per
    // subdivision of the wall height.
    var dimensions = GenerateGridDimensions(2, nHeight, 12, wallData.height);
    var numVertices = dimensions.vertexGridWidth * dimensions.vertexGridHeight;

    SetupSpriteMeshData(numVertices, data);

    // One placeholder edge point per row, overwritten in the loop below.
    for (int j = 0; j < dimensions.vertexGridHeight; j++) wallMeshData.wallEdgeData.edgePoints.Add(Vector2.one);

    // startY
    var startY = inputPrev.startY;

    // spacing between vertices
    var spacing = dimensions.height / (dimensions.vertexGridHeight - 1);

    // blendHeight
    var blendHeight = Singleton<WallSettings>.inst.BlendHeight * Singleton<WallSettings>.inst.Subdivisions;

    // edge spacing
    var edgeSpacing = 12 * Singleton<WallEdgeNoiseBaker>.inst.edgePos;
    // The 12-unit width is split by edgePos; for example, edgePos 0.25 gives edgeSpacing 3 and
    // otherEdgeSpacing 9.
    var otherEdgeSpacing = 12 * (1 - Singleton<WallEdgeNoiseBaker>.inst.edgePos);

    var y = 0f;
    var x = 0f;
    var x2 = 0f;

    var triangleIndex = 0;

    // i is declared outside the loop because the blend loop below continues counting from where
    // this loop stops.
    var i = 0;
    for (; i < dimensions.vertexGridHeight; i++) {
      y = startY + (spacing * i);
      x = -1 * wallData.wallFormula.GetXPos(y);
      // The first blendHeight rows lerp from the previous wall's stored x toward this wall's
      // formula x; with blendHeight 4, row 1 uses t = 0.25.
      if (inputPrev.blendPoints.Count > 0 && i < blendHeight) x = Mathf.Lerp(inputPrev.blendPoints[i], x, (float)i / blendHeight);

      wallMeshData.wallEdgeData.edgePoints[i] = new Vector2(x, y);

      // Column 2 is the formula edge with u = 1. Column 1 is offset by otherEdgeSpacing plus a
      // noise sample and takes u = edgePos. Column 0 sits a further edgeSpacing out with u = 0. v
      // = y/6 repeats the texture every 6 units of height.
      var idx = 2;

      var vertIndex1 = (i * dimensions.vertexGridWidth) + idx;
      data.vertices[vertIndex1] = new Vector3(x, y, 0);
      data.texCoords[vertIndex1] = new Vector2(1, y / 6);
      // Only columns 0 and 1 start a cell, so this call for column 2 adds no triangles.
      GenerateTriangleIndices2(data, dimensions, idx, i, ref triangleIndex);

      var idx2 = 1;

      var vertIndex2 = (i * dimensions.vertexGridWidth) + idx2;
      x2 = x - otherEdgeSpacing + Singleton<WallEdgeNoiseBaker>.inst.Sample(y);
      data.vertices[vertIndex2] = new Vector3(x2, y, 0);
      data.texCoords[vertIndex2] = new Vector2(Singleton<WallEdgeNoiseBaker>.inst.edgePos, y / 6);
      GenerateTriangleIndices2(data, dimensions, idx2, i, ref triangleIndex);

      var idx3 = 0;

      var vertIndex3 = (i * dimensions.vertexGridWidth) + idx3;
      data.vertices[vertIndex3] = new Vector3(x2 - edgeSpacing, y, 0);
      data.texCoords[vertIndex3] = new Vector2(0, y / 6);
      GenerateTriangleIndices2(data, dimensions, idx3, i, ref triangleIndex);
    }

    // prepare next blendPoints
    inputNext.startY = y;
    for (int k = 0; k < blendHeight; k++) inputNext.blendPoints.Add(0f);
    inputNext.blendPoints[0] = x;

    // blend next wall blendHeight amount with the farther out position
    var blendHeightStopVal = dimensions.vertexGridHeight + blendHeight;
    var blendIndex = 1;
    // Continues the formula past this wall's top to fill blend slots 1 to blendHeight-1. With 11
    // rows and blendHeight 4, i runs 11, 12 and 13, filling slots 1, 2 and 3.
    while (i < blendHeightStopVal - 1) {
      y = startY + (spacing * i);
      x = -1 * wallData.wallFormula.GetXPos(y);

      inputNext.blendPoints[blendIndex] = x;

      i++;
      blendIndex++; // goes from 1 to blendHeight
    }
    return inputNext;
  }

  private static GridDimensions GenerateGridDimensions(int nWidth, int nHeight, float width, float height) {
    // Vertex counts are cell counts plus one on each axis.
    var vertexGridWidth = nWidth + 1;
    var vertexGridHeight = nHeight + 1;
    return new GridDimensions(width, height, vertexGridWidth, vertexGridHeight);
  }

  public static void AdjustToTextureRect(SpriteMeshData data, GridSpriteInput spriteInput) {
    // Converts the sprite's pixel rect to normalised corners. For example, a rect from x 64 to 128
    // in a 256-wide texture spans u 0.25 to 0.5, so u 0.5 maps to 0.375.
    var bottomLeft = new Vector2(spriteInput.spriteRect.xMin / spriteInput.textureWidth, spriteInput.spriteRect.yMin / spriteInput.textureHeight);
    var topRight = new Vector2(spriteInput.spriteRect.xMax / spriteInput.textureWidth, spriteInput.spriteRect.yMax / spriteInput.textureHeight);
    Vector2 range = topRight - bottomLeft;
    for (int i = 0; i < data.vertices.Count; i++) {
      Vector2 scaledRange = range;
      scaledRange.Scale(data.texCoords[i]);
      data.texCoords[i] = bottomLeft + scaledRange;
    }
  }

  private static void SetupSpriteMeshData(int numVertices, SpriteMeshData data) {
    data.vertices.Clear();
    for (int i = 0; i < numVertices; i++) data.vertices.Add(Vector3.zero);

    data.texCoords.Clear();
    for (int i = 0; i < numVertices; i++) data.texCoords.Add(Vector2.zero);

    data.triangles.Clear();
    // Six indices per vertex is more than the six per cell needed; a 3×3 grid gets 54 entries, of
    // which 24 are used. The rest stay 0 and form degenerate triangles.
    for (int i = 0; i < numVertices * 6; i++) data.triangles.Add(0);
  }

  /// <summary>
  /// Column-major quad: the triangles are (v1,v2,v3) and (v4,v1,v3), which share the diagonal from
  /// v1 to v3.
  /// </summary>
  private static void GenerateTriangleIndices(SpriteMeshData data, GridDimensions dimensions, int x, int y, ref int triangleIndex) {
    if (x < dimensions.vertexGridWidth - 1 && y < dimensions.vertexGridHeight - 1) {
      var vertIndex1 = x * dimensions.vertexGridHeight + y;
      var vertIndex2 = x * dimensions.vertexGridHeight + (y + 1);
      var vertIndex3 = (x + 1) * dimensions.vertexGridHeight + (y + 1);
      var vertIndex4 = (x + 1) * dimensions.vertexGridHeight + y;

      data.triangles[triangleIndex++] = vertIndex1;
      data.triangles[triangleIndex++] = vertIndex2;
      data.triangles[triangleIndex++] = vertIndex3;
      data.triangles[triangleIndex++] = vertIndex4;
      data.triangles[triangleIndex++] = vertIndex1;
      data.triangles[triangleIndex++] = vertIndex3;
    }
  }

  private static void GenerateTriangleIndices2(SpriteMeshData data, GridDimensions dimensions, int x, int y, ref int triangleIndex) {
    if (x < dimensions.vertexGridWidth - 1 && y < dimensions.vertexGridHeight - 1) {
      // Row-major variant for the wall strip, beginning from the vertex to the right of (x,y).
      var vertIndex1 = y * dimensions.vertexGridWidth + x + 1;
      var vertIndex2 = y * dimensions.vertexGridWidth + x;
      var vertIndex3 = (y + 1) * dimensions.vertexGridWidth + x;
      var vertIndex4 = (y + 1) * dimensions.vertexGridWidth + x + 1;

      data.triangles[triangleIndex++] = vertIndex1;
      data.triangles[triangleIndex++] = vertIndex2;
      data.triangles[triangleIndex++] = vertIndex3;
      data.triangles[triangleIndex++] = vertIndex4;
      data.triangles[triangleIndex++] = vertIndex1;
      data.triangles[triangleIndex++] = vertIndex3;
    }
  }

  private static Vector2 GetTexCoords(GridDimensions dimensions, int x, int y) {
    // UV is the vertex's fraction along the grid, so corners map to 0 and 1.
    float texU = x / (dimensions.vertexGridWidth - 1f);
    float texV = y / (dimensions.vertexGridHeight - 1f);

    return new Vector2(texU, texV);
  }

  private static Vector2 GetTexCoordsFlipX(GridDimensions dimensions, int x, int y) {
    float texU = 1 - x / (dimensions.vertexGridWidth - 1f);
    float texV = y / (dimensions.vertexGridHeight - 1f);

    return new Vector2(texU, texV);
  }

  private static Vector2 GetTexCoordsFlipY(GridDimensions dimensions, int x, int y) {
    float texU = x / (dimensions.vertexGridWidth - 1f);
    float texV = 1 - y / (dimensions.vertexGridHeight - 1f);

    return new Vector2(texU, texV);
  }

  private static Vector2 GetTexCoordsFlipXY(GridDimensions dimensions, int x, int y) {
    float texU = 1 - x / (dimensions.vertexGridWidth - 1f);
    float texV = 1 - y / (dimensions.vertexGridHeight - 1f);

    return new Vector2(texU, texV);
  }

  public static void BuildCollider(PolygonCollider2D pCollider, List<Vector3> vertices, List<Vector2> points) {
    points.Clear();
    for (int i = 0; i < vertices.Count; i++) {
      points.Add(Vector2.zero);
    }
    var middleIndex = vertices.Count / 2;
    for (int i = 0; i < vertices.Count; i++) {
      // Even vertices, one side of the line, fill the first half in reverse; odd vertices fill the
      // second half forward. With 4 vertices the path becomes v2, v0, v1, v3, a single loop around
      // the strip.
      var pointsIndex = (i % 2 == 0) ? middleIndex - 1 - i / 2 : middleIndex + i / 2;
      points[pointsIndex] = vertices[i];
    }
    pCollider.SetPath(0, points.ToArray());
  }
}
