/*
 * Shows a shield sprite that fades in to 0.7 alpha over 0.25 s when enabled and spins at
 * rotationSpeed degrees per second. Remove blinks the sprite through the toggle timer and then
 * disables the component.
 */
using UnityEngine;

public class ShieldHp : MonoBehaviour {
    // Ref
    private ToggleTimer _toggleTimer;
    private SpriteRenderer _renderer;
    
    // State
    public float rotationSpeed = 90f;
    
    /// <summary>
    /// The sprite's starting colour with alpha 0, taken in Awake so every fade-in starts from the
    /// same RGB.
    /// </summary>
    private Color _clrTransp;
    
    private void Awake() {
        _renderer = GetComponentInChildren<SpriteRenderer>();
        
        _toggleTimer = GetComponent<ToggleTimer>();
        _toggleTimer.onToggle += OnToggle;
        
        Color clr = _renderer.color;
        _clrTransp = new Color(clr.r, clr.g, clr.b, 0);
    }
    
    private void OnEnable() {
        _toggleTimer.enabled = true;
        // Starting fully transparent is what lets the tween fade in.
        _renderer.color = _clrTransp;
        _renderer.enabled = true;
        
        Color clrTarget = _renderer.color;
        clrTarget = new Color(clrTarget.r, clrTarget.g, clrTarget.b, 0.7f);
        
        Go.to(_renderer, 0.25f,
            new GoTweenConfig()
                 .colorProp("color", clrTarget)
        );
    }
    
    private void OnDisable() {
        _toggleTimer.enabled = false;
        
        _renderer.enabled = false;
    }
    
    private void OnToggle() {
        // The toggle timer flips visibility to blink; OnDisable forces the sprite hidden
        // afterwards.
        _renderer.enabled = !_renderer.enabled;
    }
    
    public void Remove() {
        _toggleTimer.StartTimer( () => {
            enabled = false;
        });
    }
    
    void Update() {
        transform.Rotate(0f, 0f, Time.deltaTime * rotationSpeed);
    }
}
