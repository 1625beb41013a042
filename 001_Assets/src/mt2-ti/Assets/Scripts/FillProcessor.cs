/*
 * Base for processors that turn zone wall data into PlaceData and raise each one through onPlace;
 * every processor shares the static yBase.
 */
using UnityEngine;

[System.Serializable]
public abstract class FillProcessor
{
    public static float yBase;
    public event System.Action<PlaceData> onPlace = delegate(PlaceData a) {};

    public abstract void Process(ZoneWallData zoneWallData);

    public abstract void Reset();

    protected void Place(PlaceData data)
    {
        onPlace.Invoke(data);
    }
}
