/*
 * Pools spikers. Spawn activates the next free one at the given position and rotation, and does
 * nothing if none is free.
 */
using UnityEngine;

public class SpikerManager : Singleton<SpikerManager>
{
	public RecyclablePrefab rcSpikers;

	protected SpikerManager()
	{
	}

	void Awake()
	{
		rcSpikers.Create();
	}

	public void Spawn(Vector2 position, Quaternion rotation)
	{
		GameObject spiker = rcSpikers.GetNextFree();

		if(spiker != null)
		{
			spiker.SetActive(true);
			spiker.transform.position = position;
			spiker.transform.rotation = rotation;
		}
	}
}
