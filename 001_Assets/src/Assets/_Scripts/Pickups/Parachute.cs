/*
 * Holds an editable yLimit value; its per-frame Update does nothing.
 */
using UnityEngine;

public class Parachute : MonoBehaviour {
	public float yLimit = 20.0f;
	
	void Update() {
		
	}

}
