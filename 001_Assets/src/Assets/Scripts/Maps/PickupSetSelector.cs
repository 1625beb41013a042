/*
 * Picks one child pickup set uniformly at random and returns whatever its Process produces.
 */
using System;
using UnityEngine;

public class PickupSetSelector : PickupSet
{
	public PickupSet[] pickupSets;

	public override PositionPlaceInputPickup[] Process(float baseHeight)
	{
		int roll = UnityEngine.Random.Range(0, pickupSets.Length);
		return pickupSets[roll].Process(baseHeight);
	}
}
