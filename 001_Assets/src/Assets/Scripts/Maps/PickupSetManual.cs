/*
 * Returns hand-authored pickup entries as new copies with their height raised by baseHeight,
 * leaving the asset's own entries as they are.
 */
using UnityEngine;

public class PickupSetManual : PickupSet
{
	public PositionPlaceInputPickup[]	items;

	public override PositionPlaceInputPickup[] Process(float baseHeight)
	{
		PositionPlaceInputPickup[] retValue = new PositionPlaceInputPickup[items.Length];

		for (int i = 0; i < retValue.Length; i++)
		{
			PositionPlaceInputPickup p = new PositionPlaceInputPickup();
			p.pickupType = items[i].pickupType;
			p.wallAnchor = items[i].wallAnchor;
			p.offset = items[i].offset;
			// A stored heigth of 2 with baseHeight 40 yields 42. An empty items array yields an
			// empty result.
			p.heigth = items[i].heigth + baseHeight;
			p.maxProbability = items[i].maxProbability;
			p.probabilityHeightRange = items[i].probabilityHeightRange;
			retValue[i] = p;
		}

		return retValue;
	}
}
