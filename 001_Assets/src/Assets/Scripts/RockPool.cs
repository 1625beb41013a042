/*
 * Awake calls Create on every prefab pool. GetRandomRock takes a free instance from a random pool
 * and activates it, or returns null when that pool has none.
 */
using System;
using UnityEngine;

public class RockPool : Singleton<RockPool> {

	public RecyclablePrefab[] rockPrefabs;

	#region singleton
	protected RockPool () {}
	#endregion
	
	void Awake() {
		int len = rockPrefabs.Length;
		for (int i = 0; i < len; i++) {
			rockPrefabs[i].Create();
		}
	}

	public GameObject GetRandomRock() {
		GameObject go = rockPrefabs[ UnityEngine.Random.Range (0, rockPrefabs.Length) ].GetNextFree ();
		if (go != null) 
			go.SetActive (true);
		return go;
	}
}
