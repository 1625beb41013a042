/*
 * Recycles a line object once both its first and last points lie more than offset below the
 * camera's lower edge. The first onCameraMove after enabling unsubscribes itself and starts a
 * check that runs every second frame, and OnDisable stops it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Recyclable))]
public class RecycleLineBelowFrustum : MonoBehaviour {
    public float offset = 1f;
    
    // Ref
    private LineComponent _lineComponent;
    
    #region Monobehaviour
    
    private void Awake() {
        _lineComponent = GetComponent<LineComponent>();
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
    
    private void OnCameraMove(Frustum2D frustum) {
        EventManager.onCameraMove -= OnCameraMove;
        StartCoroutine("RecycleCheckCR");
    }
    
    IEnumerator RecycleCheckCR() {
        while (true) {
            Frustum2D frustum = Singleton<GameCameraModel>.inst.frustum;
            float yToCheck = frustum.yMin - offset;
            if (gameObject.activeSelf) {
                // Recycle if both ends are below frustum
                if (_lineComponent.line[0].y < yToCheck) {
                    // Only the end points are compared; points between them are not checked.
                    if (_lineComponent.line[_lineComponent.line.numPoints - 1].y < yToCheck) {
                        GetComponent<Recyclable>().Recycle();
                    }
                }
            }
            
            // The two yields make the check run every second frame instead of every frame.
            yield return 0;
            yield return 0;
        }
    }
    
    #endregion
}
