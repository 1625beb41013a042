/*
 * Pools a fixed number of inactive copies of one Recyclable prefab. Create makes them, GetNextFree
 * hands out the first inactive one, and Clear recycles every active one.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RecyclablePrefab
{
	public Recyclable prefab;
	public Transform parent;
	public int count = 10;

	List<Recyclable> _instances = new List<Recyclable>();


	public void Create()
	{
		for (int i = 0; i < count; i++)
		{
			Recyclable instance = (Recyclable)Object.Instantiate(prefab);
			instance.gameObject.SetActive(false);
			instance.transform.parent = parent;
			_instances.Add(instance);
		}
	}


	// An instance is free while it is inactive itself, wherever it has been moved to.
	public GameObject GetNextFree()
	{
		for (int i = 0; i < _instances.Count; i++)
		{
			if (!_instances[i].gameObject.activeSelf)
				return _instances[i].gameObject;
		}
		// Null when all instances are active; GetNextFree never creates a new one.
		return null;
	}


	public void Clear()
	{
		for (int i = 0; i < _instances.Count; i++)
		{
			if (_instances[i].gameObject.activeSelf)
				_instances[i].Recycle();
		}
	}
}
