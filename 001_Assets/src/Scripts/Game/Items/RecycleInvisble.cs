/*
 * Recycles the object, if it is active, once its renderer is no longer seen by any camera.
 */
using UnityEngine;

[RequireComponent(typeof(Recyclable))]
public class RecycleInvisble : MonoBehaviour {

	#region Monobehaviour
	
	void OnBecameInvisible() {
        if (gameObject.activeSelf) {
            GetComponent<Recyclable>().Recycle();
        }
	}
	#endregion
}
