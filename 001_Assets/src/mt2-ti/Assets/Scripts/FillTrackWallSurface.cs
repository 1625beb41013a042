/*
 * Spawns wall surface strips for four wall types, each backed by a tiled line pool and a
 * recyclable prefab. Create builds all the tiled pools first, then hands each prefab together with
 * its pool to TiledLineHelper, so every pool exists before that setup runs. On each placement, the
 * wallType of the PlaceDataWallSurface selects which prefab pool supplies the object.
 */
using UnityEngine;

[System.Serializable]
public class FillTrackWallSurface : AbstractFillTrack
{
    public TiledLinePool tiledRockPool;
    public TiledLinePool tiledIcePool;
    public TiledLinePool tiledMudPool;
    public TiledLinePool tiledBouncePool;
    public RecyclablePrefab recyclablePrefabIce;
    public RecyclablePrefab recyclablePrefabRock;
    public RecyclablePrefab recyclablePrefabMud;
    public RecyclablePrefab recyclablePrefabBounce;

    public override void Create()
    {
        tiledRockPool.Create();
        tiledIcePool.Create();
        tiledMudPool.Create();
        tiledBouncePool.Create();

        TiledLineHelper.SetupTiledLinePrefabs(recyclablePrefabRock, tiledRockPool);
        TiledLineHelper.SetupTiledLinePrefabs(recyclablePrefabIce, tiledIcePool);
        TiledLineHelper.SetupTiledLinePrefabs(recyclablePrefabMud, tiledMudPool);
        TiledLineHelper.SetupTiledLinePrefabs(recyclablePrefabBounce, tiledBouncePool);
    }

    /// <summary>
    /// Only the recyclable prefabs are cleared here; the tiled pools are left as they are.
    /// </summary>
    public override void Clear()
    {
        recyclablePrefabIce.Clear();
        recyclablePrefabRock.Clear();
        recyclablePrefabMud.Clear();
        recyclablePrefabBounce.Clear();
    }

    public override void SetParent(Transform parent)
    {
        recyclablePrefabIce.parent = parent;
        recyclablePrefabRock.parent = parent;
        recyclablePrefabMud.parent = parent;
        recyclablePrefabBounce.parent = parent;
    }

    protected override void OnPlace(PlaceData placeData)
    {
        RecyclablePrefab pool = null;
        // The cast expects PlaceDataWallSurface. A wallType not listed below leaves pool null, so
        // nothing is spawned for it.
        switch ((placeData as PlaceDataWallSurface).wallType)
        {
            case WallType.Ice:
                pool = recyclablePrefabIce;
            break;
            case WallType.Mud:
                pool = recyclablePrefabMud;
            break;
            case WallType.Rock:
                pool = recyclablePrefabRock;
            break;
            case WallType.Bounce:
                pool = recyclablePrefabBounce;
            break;
        }

        if (pool != null)
        {
            GameObject go = pool.GetNextFree();
            go.SetActive(true);
            placeData.Place(go);
        }
    }
}
