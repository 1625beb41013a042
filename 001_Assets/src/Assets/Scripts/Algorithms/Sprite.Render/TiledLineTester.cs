/*
 * Test setup: builds the piece pools, prepares TiledLines anchored left and flipped on Y, and
 * attaches a tester to one.
 */
using UnityEngine;

public class TiledLineTester : MonoBehaviour
{
    public RecyclablePrefab recyclablePrefab;

    void Awake()
    {
        TiledLinePool tiledLinePool = GetComponent<TiledLinePool>();
        tiledLinePool.Create();

        TiledLineHelper.SetupTiledLinePrefabs(recyclablePrefab, tiledLinePool, false, true, false, LineAnchor.Left);
    }

    void Start()
    {
        GameObject goTileU = recyclablePrefab.GetNextFree();
        goTileU.SetActive(true);
        goTileU.AddComponent<LineComponentTester>();
    }
}
