/*
 * Recycles the object on the game-cleanup event. Subscribing in Awake keeps it listening while
 * disabled, so the handler checks enabled and active itself.
 */
using UnityEngine;

[RequireComponent(typeof(Recyclable))]
public class RecycleOnCleanup : MonoBehaviour {
	
	#region Monobehaviour
	
	void Awake() {
		EventManager.onGameCleanup += OnGameCleanup;
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
	}
		
	#endregion
	
	#region Routines
	
	void OnGameCleanup() {
		if (enabled && gameObject.activeSelf) {
			GetComponent<Recyclable>().Recycle();
		}
    }
	
	#endregion
}
