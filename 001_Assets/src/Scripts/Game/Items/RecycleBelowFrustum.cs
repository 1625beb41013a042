/*
 * Recycles the object once it falls more than offset below the camera's lower edge. The first
 * onCameraMove event after enabling unsubscribes itself and starts a check that runs every second
 * frame until OnDisable stops it. With yMin 10 and offset 1, the object is recycled below y 9.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Recyclable))]
public class RecycleBelowFrustum : MonoBehaviour {
    public float offset = 1f;
    
    #region Monobehaviour
    
    void OnEnable() {
        EventManager.onCameraMove += OnCameraMove;
    }
    
    void OnDisable() {
        EventManager.onCameraMove -= OnCameraMove;
        
        StopCoroutine("RecycleCheckCR");
    }
    
    #endregion
    
    #region Routines
    
    private void OnCameraMove(Frustum2D frustum) {
        EventManager.onCameraMove -= OnCameraMove;
        StartCoroutine("RecycleCheckCR");
    }
    
    IEnumerator RecycleCheckCR() {
        while (true) {
            Frustum2D frustum = Singleton<GameCameraModel>.inst.frustum;
            float yToCheck = frustum.yMin - offset;
            if (transform.position.y < yToCheck) {
                if (gameObject.activeSelf) {
                    GetComponent<Recyclable>().Recycle();
                }
            }
            
            yield return 0;
            yield return 0;
        }
    }
    
    #endregion
}
