/*
 * Asset describing one zone: its height, its wall piece data and the fill processors to run. Setup
 * prepares each wall entry and regenerates the hidden pickup processor's items from the pickup
 * sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneData : ScriptableObject
{
    public int height = 100;

    public WallDataSides[] wallDataSides;

    public FpWallSurface wallSurfaceProcessor;
    public FpWallAlignWindBlower windBlowerProcessor;
    public FpWallAlign spikesProcessor;
    public FpWallAlign spitterProcessor;
    public FpWallAlign spikerProcessor;
    public FpWallAlign mineProcessor;
    public FpWallAlign rockProcessor;
    public FpWallAlign obstaclePlantProcessor;
    public PickupSet[] pickupSets;
    [HideInInspector]
    public FpWallAlignPickups pickupProcessor;

    public void Setup()
    {
        for (int i = 0; i < wallDataSides.Length; i++)
        {
            wallDataSides[i].Setup();
        }

        pickupProcessor.items = null;
        // Each set is placed above the ones before it. Set heights of 30 and 50 give offsets of 0
        // and 30.
        float offset = 0f;
        List<PositionPlaceInputPickup> items = new List<PositionPlaceInputPickup>();
        for (int i = 0; i < pickupSets.Length; i++)
        {
            items.AddRange(pickupSets[i].Process(offset));
            offset += pickupSets[i].height;
        }

        pickupProcessor.items = items.ToArray();
    }

    /// <summary>
    /// True only when the wall piece heights add up exactly to the zone height.
    /// </summary>
    bool IsValid()
    {
        int height = 0;
        for (int i = 0; i < wallDataSides.Length; i++)
        {
            height += wallDataSides[i].height;
        }

        if (height != this.height)
        {
            return false;
        }

        return true;
    }
}
