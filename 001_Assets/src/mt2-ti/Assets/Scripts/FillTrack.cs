/*
 * Spawns one pooled copy of a single prefab per placement: OnPlace takes the next free object,
 * activates it and lets the PlaceData position it.
 */
using UnityEngine;

[System.Serializable]
public class FillTrack : AbstractFillTrack
{
	public RecyclablePrefab recyclablePrefab;

    public override void Create()
    {
        recyclablePrefab.Create();
    }

    public override void Clear()
    {
        recyclablePrefab.Clear();
    }

    public override void SetParent(Transform parent)
    {
        recyclablePrefab.parent = parent;
    }

    protected override void OnPlace(PlaceData placeData)
    {
        GameObject go = recyclablePrefab.GetNextFree();
        go.SetActive(true);
        placeData.Place(go);
    }
}
