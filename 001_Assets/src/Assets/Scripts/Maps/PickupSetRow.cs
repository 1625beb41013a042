/*
 * Builds a vertical column of one-gummy pickups of random length, centred within the set's height
 * and anchored to a wall.
 */
using System;
using UnityEngine;

public class PickupSetRow : PickupSet
{
	public WallAnchor	wallAnchor;
	public int			minAmount = 3;
	public int			maxAmount = 5;
	public float		spacing = 1f;
	public float		wallOffset = 0.5f;
	
	public override PositionPlaceInputPickup[] Process(float baseHeight)
	{		
		WallAnchor anchor = wallAnchor;
		// Random.Range with int arguments excludes the upper bound, so the anchor is chosen from
		// enum values 0 to 2.
		if (wallAnchor == WallAnchor.None) anchor = (WallAnchor)UnityEngine.Random.Range(0,3);

		// Adding 1 makes maxAmount reachable, so with the defaults the column holds 3, 4 or 5
		// pickups.
		int amount = UnityEngine.Random.Range(minAmount, maxAmount + 1);

		PositionPlaceInputPickup[] retValue = new PositionPlaceInputPickup[amount];
		
		// set the height so the block is placed around the point
		float heightOffset = (height - (amount - 1) * spacing) / 2f;
		
		// determine the location offset of the blocks
		float anchorOffset = wallOffset;
		
		if (anchor == WallAnchor.Center)
			anchorOffset = 0f;
		
		// set base altitude
		float startHeight = baseHeight + heightOffset;			
		
		for (int i = 0; i < amount; i++)
		{
			PositionPlaceInputPickup p = new PositionPlaceInputPickup();
			p.pickupType = PickupType.GummyOne;
			p.wallAnchor = anchor;
			p.offset = anchorOffset;
			p.heigth = startHeight + i * spacing;
			p.maxProbability = 1f;
			p.probabilityHeightRange = Vector2.zero;
			retValue[i] = p;
		}
		return retValue;
	}
}
