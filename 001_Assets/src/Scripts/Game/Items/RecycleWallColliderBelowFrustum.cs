/*
 * Recycles a wall once the top of its WallCollider is more than offset below the camera's lower
 * edge, so the whole collider lies below the view. Checking starts on the first onCameraMove after
 * enabling and repeats every second frame until OnDisable stops it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Recyclable))]
public class RecycleWallColliderBelowFrustum : MonoBehaviour {
    public float offset = 1f;
    
    // Ref
    private WallCollider _wallCollider;
    
    #region Monobehaviour
    
    private void Awake() {
        _wallCollider = GetComponent<WallCollider>();
    }
    
    void OnEnable() {
        EventManager.onCameraMove += OnCameraMove;
    }
    
    void OnDisable() {
        EventManager.onCameraMove -= OnCameraMove;
        
        StopCoroutine("RecycleCheckCR");
    }
    
    #endregion
    
    #region Routines

    /// <summary>
    /// Unsubscribes first so that only one check coroutine runs per enable.
    /// </summary>
    private void OnCameraMove(Frustum2D frustum) {
        EventManager.onCameraMove -= OnCameraMove;
        StartCoroutine("RecycleCheckCR");
    }
    
    IEnumerator RecycleCheckCR() {
        while (true) {
            Frustum2D frustum = Singleton<GameCameraModel>.inst.frustum;
            if (gameObject.activeSelf) {
                if (_wallCollider.yMax < (frustum.yMin - offset)) {
                    GetComponent<Recyclable>().Recycle();
                }
            }
            
            yield return 0;
            yield return 0;
        }
    }
    
    #endregion
}
