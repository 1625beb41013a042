/*
 * A pickup set with an item list. Process returns an array with one slot for each item.
 */
using UnityEngine;

public class PickupSetRelativeToFirst : PickupSet
{
	public PositionPlaceInputPickup[]	items;

	public override PositionPlaceInputPickup[] Process(float baseHeight)
	{
		PositionPlaceInputPickup[] retValue = new PositionPlaceInputPickup[items.Length];

		return retValue;
	}
}
