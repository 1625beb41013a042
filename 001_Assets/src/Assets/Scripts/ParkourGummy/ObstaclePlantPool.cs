/*
 * Singleton pool that creates every plant prefab on Awake and hands out an active free instance of
 * a randomly chosen prefab.
 */
using UnityEngine;

public class ObstaclePlantPool : Singleton<ObstaclePlantPool>
{
	
	public RecyclablePrefab[] prefabs;
	
	protected ObstaclePlantPool() { }

	private void Awake()
	{
		ObstaclePlant.layerMask = (1 << (int)CollisionLayer.Wall);

		for (int i = 0; i < prefabs.Length; i++)
		{
			prefabs[i].Create();
		}
	}
	
	public GameObject GetRandomPlant()
	{
		// Random.Range with ints excludes the max, so any prefab index can be chosen.
		GameObject plant = prefabs[UnityEngine.Random.Range(0, prefabs.Length)].GetNextFree();
		plant.SetActive(true);

		return plant;
	}
}
