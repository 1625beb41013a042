/*
 * Chains pooled walls upward. Setup seeds the first input's start height, and each BuildNextWall
 * generates a wall from that input and keeps the returned input for the next wall. OnBuildHeight
 * raises onNewWallRequest until the start height passes the requested height, so a handler must
 * call BuildNextWall, or the loop never ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WallManager : MonoBehaviour
{
    public RecyclablePrefab walls;

    public event System.Action onNewWallRequest = delegate () { };

    private WallGeneratorInput _nextWallInput;

    void Awake()
    {
        this.walls.Create();
    }

    public void Cleanup()
    {
        Wall[] allWalls = GetComponentsInChildren<Wall>();
        for (int i = 0; i < allWalls.Length; i++)
        {
            allWalls[i].Cleanup();
        }
    }

    public void Setup(float startY)
    {
        this._nextWallInput = new WallGeneratorInput();
        this._nextWallInput.startY = startY;
    }

    public void OnBuildHeight(float height)
    {
        while (height > this._nextWallInput.startY)
        {
            this.onNewWallRequest();
        }
    }

    public List<Vector2> BuildNextWall(WallData wallData)
    {
        GameObject nextWall = walls.GetNextFree();
        nextWall.transform.localScale = Vector3.one;
        nextWall.SetActive(true);
        var wall = nextWall.GetComponent<Wall>();
        this._nextWallInput = wall.Generate(this._nextWallInput, wallData);
        return wall.edgePoints;
    }
}
