using UnityEngine;

public class PlantPicker : MonoBehaviour
{
	GameObject	_plant;

	void OnEnable()
	{
		_plant = ObstaclePlantPool.inst.GetRandomPlant();
		_plant.transform.parent = transform;
		_plant.transform.localPosition = Vector3.zero;
		_plant.transform.localRotation = Quaternion.identity;
	}
}
