/*
 * Attaches a random plant from the pool whenever this object is enabled, and recycles that plant
 * just before this object is recycled.
 */
using UnityEngine;

public class PlantPicker : MonoBehaviour
{
	GameObject	_plant;

	void Awake()
	{
		GetComponent<Recyclable>().preRecycleEvent += OnPreRecycle;
	}

	void OnEnable()
	{
		_plant = ObstaclePlantPool.inst.GetRandomPlant();
		_plant.transform.parent = transform;
		_plant.transform.localPosition = Vector3.zero;
		_plant.transform.localRotation = Quaternion.identity;
	}

	void OnPreRecycle()
	{
		// The plant is recycled only if it is still active, so a plant that is already inactive is
		// not recycled twice.
		if (_plant.activeSelf)
			_plant.GetComponent<Recyclable>().Recycle();
	}
}
