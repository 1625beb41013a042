/*
 * Base asset for a group of pickups that produces placement entries shifted up by a given base
 * height.
 */
using UnityEngine;

public abstract class PickupSet : ScriptableObject
{
	public int height = 5;

	public abstract PositionPlaceInputPickup[] Process(float baseHeight);
}
