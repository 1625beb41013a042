/*
 * Spawns pickup objects from a single pool, activating each with its pickup type before it is
 * positioned.
 */
using UnityEngine;

[System.Serializable]
public class FillTrackPickups : AbstractFillTrack
{
	public RecyclablePrefab recyclablePrefabPickupJelly;

    public override void Create()
    {
        recyclablePrefabPickupJelly.Create();
    }

    public override void Clear()
    {
        recyclablePrefabPickupJelly.Clear();
    }

    public override void SetParent(Transform parent)
    {
        recyclablePrefabPickupJelly.parent = parent;
    }

    protected override void OnPlace(PlaceData placeData)
    {
        GameObject go = recyclablePrefabPickupJelly.GetNextFree();
        if (go != null)
        {
            go.SetActive(true);
            // The cast expects pickup placements to arrive as PlaceDataPickup, which is what
            // FpWallAlignPickups creates.
            go.GetComponent<Pickup>().Activate((placeData as PlaceDataPickup).pickupType);
            placeData.Place(go);
        }
    }

    /// <summary>
    /// Puts a pickup of the given type at a world position directly, with no PlaceData involved.
    /// Nothing happens when the pool returns null.
    /// </summary>
    public void PlacePickupManually(PickupType pickupType, Vector2 position)
    {
        GameObject go = recyclablePrefabPickupJelly.GetNextFree();
        if (go != null)
        {
            go.SetActive(true);
            go.GetComponent<Pickup>().Activate(pickupType);

            go.transform.position = position;
        }
    }
}
