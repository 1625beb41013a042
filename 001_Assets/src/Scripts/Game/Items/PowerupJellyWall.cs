/*
 * Runs a timed power-up whose only visible part is a child particle system. StartPowerup stores
 * the duration and enables the component. OnEnable shows the particles and starts TimeoutCR. The
 * ToggleTimer's onToggle events flip the particle renderer on and off during the final span. When
 * the timer's callback disables the component, OnDisable hides everything, stops the coroutine and
 * raises the powerup-finished event for JellyWall.
 */
using UnityEngine;
using System.Collections;

public class PowerupJellyWall : MonoBehaviour {
    private float _duration;
    
    // Ref
    private ParticleSystem _ps;
    private ToggleTimer _toggleTimer;
    
    // State
    private bool _isVisible;
    
    #region Public
    
    /// <summary>
    /// Set the duration before enabling, because OnEnable starts TimeoutCR, which reads _duration
    /// at once. If the component is already enabled, OnEnable does not run again.
    /// </summary>
    public void StartPowerup(bool partOfSuper) {        
        _duration = Singleton<UpgradeManager>.inst.GetPowerupDuration(partOfSuper);
        enabled = true;
    }
    
    #endregion
    
    #region Monobehaviour
        
    void Awake() {
        _ps = GetComponentInChildren<ParticleSystem>();
        _toggleTimer = GetComponent<ToggleTimer>();
        _toggleTimer.onToggle += OnToggle;
        
        // Keeps the particles hidden until the power-up is enabled.
        _ps.gameObject.SetActive(false);
    }
    
    void OnEnable() {
        _toggleTimer.enabled = true;
        
        _ps.gameObject.SetActive(true);
        SetVisible(true);
        
        int level = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.JellyWall);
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
        
        // Started by name so that OnDisable can stop it with the string form of StopCoroutine.
        StartCoroutine("TimeoutCR");
    }
    void OnDisable() {
        _toggleTimer.enabled = false;
        
        SetVisible(false);
        _ps.gameObject.SetActive(false);
        
        StopCoroutine("TimeoutCR");
        
        EventManager.FirePowerupFinished(UpgradeType.JellyWall);
    }
    
    #endregion
    
    #region Routines
    
    void OnToggle() {
        SetVisible(!_isVisible);
    }
    
    private void SetVisible(bool isVisible) {
        _isVisible = isVisible;
        _ps.renderer.enabled = _isVisible;        
    }
    
    IEnumerator TimeoutCR() {
        // Leaves the toggle timer's span at the end of the duration: with _duration 10 and
        // totalDuration 3, it waits 7 seconds.
        yield return new WaitForSeconds(_duration - _toggleTimer.totalDuration);
        
        _toggleTimer.StartTimer( () => {
            enabled = false;
        });
    }
    
    #endregion
}
