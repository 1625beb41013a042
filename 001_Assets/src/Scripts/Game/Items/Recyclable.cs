using UnityEngine;
using System;

public class Recyclable : MonoBehaviour {
	public event Action preRecycleEvent = delegate {};
	public event Action<Recyclable> recycleEvent = delegate {};
	
	// Inactive means free: the RecyclablePrefab that made this object hands it out again.
	public void Recycle() {
		preRecycleEvent();
		gameObject.SetActive(false);
		recycleEvent(this);
	}
}
