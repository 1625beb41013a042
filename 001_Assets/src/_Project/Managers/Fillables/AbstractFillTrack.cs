/*
 * Base for tracks that react when a FillProcessor places items. Assigning fillProcessor subscribes
 * OnPlace, and Process forwards zone wall data to that processor.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class AbstractFillTrack
{
    public FillProcessor fillProcessor
    {
        get
        {
            return this._fillProcessor;
        }
        set
        {
            this._fillProcessor = value;
            // Removing before adding keeps one subscription when the same processor is assigned
            // twice.
            this._fillProcessor.onPlace -= this.OnPlace;
            this._fillProcessor.onPlace += this.OnPlace;
        }
    }

    public abstract void Create();

    public abstract void Clear();

    public abstract void SetParent(Transform parent);

    public void Reset()
    {
        if (this._fillProcessor != null)
        {
            this._fillProcessor.Reset();
        }
    }

    public void Process(ZoneWallData zoneWallData)
    {
        this.fillProcessor.Process(zoneWallData);
    }

    protected abstract void OnPlace(PlaceData placeData);

    private FillProcessor _fillProcessor;
}
