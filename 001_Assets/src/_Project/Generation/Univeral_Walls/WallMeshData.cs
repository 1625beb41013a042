/*
 * Bundles the sprite mesh and wall edge data that one wall generation fills; Clear empties both
 * for reuse.
 */
using UnityEngine;

public class WallMeshData
{
    public SpriteMeshData spriteMeshData;
    public WallEdgeData wallEdgeData;

    public WallMeshData()
    {
        this.spriteMeshData = new SpriteMeshData();
        this.wallEdgeData = new WallEdgeData();
    }

    public void Clear()
    {
        this.spriteMeshData.Clear();
        this.wallEdgeData.Clear();
    }
}
