/*
 * Wall-aligned wind blower placement: the same loop as the base, but each accepted item yields a
 * PlaceDataWindBlower that carries its push flag.
 */
using UnityEngine;

[System.Serializable]
public class FpWallAlignWindBlower : AbstractFpWallAlign
{
	public PositionPlaceInputWindBlower[] items;

    public FpWallAlignWindBlower()
    {
    }

    public override void Reset()
    {
    }

    public override void Process(ZoneWallData zoneWallData)
    {
        // This is assigned before the null check because base.ProcessItem reads the item from
        // _items.
        _items = items;

        if (items == null) return;

        for (int i = 0; i < items.Length; i++)
        {
            PlaceDataWindBlower pd = new PlaceDataWindBlower();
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
            (placeDataSimple as PlaceDataWindBlower).isPush = items[index].isPushing;
            return true;
        }

        return false;
    }
}
