/*
 * Awake creates the pooled decorations; PlaceRandomDeco takes a free one, sets its position and z
 * rotation in degrees and activates it, doing nothing if none is free.
 */
using UnityEngine;

public class DecoPool : Singleton<DecoPool>
{
    public RecyclablePrefabsList recyclablePrefabsList = new RecyclablePrefabsList();

    protected DecoPool()
    {
    }

    void Awake()
    {
        recyclablePrefabsList.Create();
    }

    public void PlaceRandomDeco(Vector2 pos, float angleDeg)
    {
        GameObject go = recyclablePrefabsList.GetNextFree();
        if (go != null)
        {
            go.transform.position = pos;
            go.transform.rotation = Quaternion.Euler(0f, 0f, angleDeg);
            go.SetActive(true);
        }
    }
}
