/*
 * Wall-aligned pickup placement. Process repeats the base loop but creates PlaceDataPickup
 * objects, and ProcessItem adds the pickup type once base positioning succeeds.
 */
using UnityEngine;

[System.Serializable]
public class FpWallAlignPickups : AbstractFpWallAlign
{
	public PositionPlaceInputPickup[] items;

    public FpWallAlignPickups()
    {
    }

    public override void Reset()
    {
    }

    public override void Process(ZoneWallData zoneWallData)
    {
        _items = items;

        for (int i = 0; i < items.Length; i++)
        {
            PlaceDataPickup pd = new PlaceDataPickup();
            if (ProcessItem(i, pd, zoneWallData))
            {
                Place(pd);
            }
        }
    }

    public override bool ProcessItem(int index, PlaceDataSimple placeDataSimple, ZoneWallData zoneWallData)
    {
        if (base.ProcessItem(index, placeDataSimple, zoneWallData))
        {
            // The configured type is passed to UpgradeManager together with the placement height,
            // and its result is stored. The cast relies on Process creating PlaceDataPickup.
            PickupType pickupType = Singleton<UpgradeManager>.inst.ProcessPickupType(items[index].pickupType, placeDataSimple.position.y);
            (placeDataSimple as PlaceDataPickup).pickupType = pickupType;
            return true;
        }

        return false;
    }
}
