/*
 * Plain wall-aligned placement: Process copies the serialized items into _items and runs the base
 * loop, which creates PlaceDataSimple objects.
 */
using UnityEngine;

[System.Serializable]
public class FpWallAlign : AbstractFpWallAlign
{
	public PositionPlaceInput[] items;

    public FpWallAlign()
    {
    }

    public override void Reset()
    {
    }

    public override void Process(ZoneWallData zoneWallData)
    {
        _items = items;
        base.Process(zoneWallData);
    }

    public override bool ProcessItem(int index, PlaceDataSimple placeDataSimple, ZoneWallData zoneWallData)
    {
        return base.ProcessItem(index, placeDataSimple, zoneWallData);
    }
}
