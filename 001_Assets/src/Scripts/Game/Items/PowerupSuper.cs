/*
 * Runs a timed super power-up shown by one child particle object. Enabling starts TimeoutCR, the
 * ToggleTimer blinks the particles during its final span, and the timer's callback disables the
 * component. OnDisable then raises the powerup-finished event for Super.
 */
using UnityEngine;
using System.Collections;

public class PowerupSuper : MonoBehaviour {
    private float _duration;
    
    // Ref
    private ParticleSystem _ps;
    private ToggleTimer _toggleTimer;
    
    // State
    private bool _isVisible;
    
    #region Public
    
    /// <summary>
    /// The flag is not used here. OnEnable reads the duration itself, so enabling the component
    /// directly also sets a duration.
    /// </summary>
    public void StartPowerup(bool partOfSuper) {
        enabled = true;
    }
    
    #endregion
    
    #region Monobehaviour
    
    void Awake() {
        _ps = GetComponentInChildren<ParticleSystem>();
        _toggleTimer = GetComponent<ToggleTimer>();
        _toggleTimer.onToggle += OnToggle;
    }
    
    void OnEnable() {
        _toggleTimer.enabled = true;
        
        SetVisible(true);
        
        _duration = Singleton<UpgradeManager>.inst.GetPowerupDuration(false);
        
        int level = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.Super);
        switch(level) {
            case 0:                
                break;
            case 1:                
                break;
            case 2:                
                break;
            case 3:                
                break;
            default:
                break;
        }
        
        StartCoroutine("TimeoutCR");
    }
    
    void OnDisable() {
        _toggleTimer.enabled = false;
        
        SetVisible(false);
        
        StopCoroutine("TimeoutCR");
        
        EventManager.FirePowerupFinished(UpgradeType.Super);
    }
        
    #endregion
    
    #region Routines
    void OnToggle() {
        SetVisible(!_isVisible);
    }
    
    void SetVisible(bool isVisible) {
        _isVisible = isVisible;
        // Visibility switches the whole particle GameObject active rather than only its renderer,
        // so hidden particles also stop simulating.
        _ps.gameObject.SetActive(_isVisible);
    }
    
    IEnumerator TimeoutCR() {
        // With _duration 8 and totalDuration 2, it waits 6 seconds before blinking starts.
        yield return new WaitForSeconds(_duration - _toggleTimer.totalDuration);
        
        _toggleTimer.StartTimer( () => {
            enabled = false;
        });
     }
    
    #endregion
}
