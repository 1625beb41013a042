/*
 * Sets colour or alpha on every SpriteRenderer in this object and its children, collected once in
 * Awake. The getters read only the first renderer found.
 */
using UnityEngine;

public class RecursiveSpriteColor : MonoBehaviour {
    
    // Ref
    private SpriteRenderer[] _spriteRenderers;
    
    #region Public
    
    public Color color {
        get {
            // Needs at least one SpriteRenderer; the getter returns only the first one's colour.
            return _spriteRenderers[0].color;
        }
        set {
            for (int i = 0; i < _spriteRenderers.Length; i++) {
                _spriteRenderers[i].color = value;
            }
        }
    }
    
    public float alpha {
        get {
            return _spriteRenderers[0].color.a;
        }
        
        set {
            for (int i = 0; i < _spriteRenderers.Length; i++) {
                // Keeps each renderer's own RGB and replaces only the alpha.
                Color clr = _spriteRenderers[i].color;
                _spriteRenderers[i].color = new Color(clr.r, clr.g, clr.b, value);
            }
        }
    }
    
    #endregion
    
    #region Monobehaviour
    
    void Awake() {
        _spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }
    
    #endregion
}
