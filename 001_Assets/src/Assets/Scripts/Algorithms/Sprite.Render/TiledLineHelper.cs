/*
 * Gives every free TiledLine in a pool the same anchor, flips and dynamic flag. It initializes
 * each one from a TiledLinePool and then returns them all to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class TiledLineHelper
{
    public static void SetupTiledLinePrefabs(RecyclablePrefab tiledLinePrefabs, TiledLinePool tiledLinePool, bool flipX = false, bool flipY = false, bool isDynamic = false, LineAnchor lineAnchor = LineAnchor.Center)
    {
        tiledLinePrefabs.Create();
        List<GameObject> usedPrefabs = new List<GameObject>();
        while (true)
        {
            GameObject goTile = tiledLinePrefabs.GetNextFree();
            if (goTile == null) 
                break;
            
            TiledLine tiledLine = goTile.GetComponent<TiledLine>();
            // Flags are set before Init, so the setters only store them and Init builds the parts
            // once.
            tiledLine.lineAnchor = lineAnchor;
            tiledLine.flipX = flipX;
            tiledLine.flipY = flipY;
            tiledLine.isDynamic = isDynamic;

            goTile.SetActive(true);
            tiledLine.Init(tiledLinePool);
            usedPrefabs.Add(goTile);
        }

        for (int i = 0; i < usedPrefabs.Count; i++)
        {
            usedPrefabs[i].GetComponent<Recyclable>().Recycle();
        }
    }
}
