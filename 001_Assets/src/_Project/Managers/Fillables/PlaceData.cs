using UnityEngine;

public abstract class PlaceData
{
    public abstract void Place(GameObject go);
}
