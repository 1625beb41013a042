/*
 * Runs a timed magnet power-up. A child CircleCollider2D trigger is the pull area and a child
 * particle system shows it, and both are sized by the Magnet upgrade level. StartPowerup stores
 * the duration and enables the component, and OnEnable configures the parts and starts TimeoutCR.
 * At level 3 the end is extended by MagnetCollectOnFinishCR, which widens the trigger and turns on
 * FullMagnet for 1.5 seconds before disabling. OnDisable resets every part and raises the
 * powerup-finished event for Magnet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PowerupMagnet : MonoBehaviour {
    private float _radius;
    private float _duration;
    
    // Ref
    private CircleCollider2D _magnetTrigger;
    private ParticleSystem _psMagnet;
    private ToggleTimer _toggleTimer;
    private bool _collectOnFinish;
    
    // State
    private bool _isVisible;
    
    // Ref
    private FullMagnet _fullMagnet;
    
    #region Public
    
    public void StartPowerup(bool partOfSuper) {   
        _duration = Singleton<UpgradeManager>.inst.GetPowerupDuration(partOfSuper);
        enabled = true;
    }
    
    #endregion
    
    #region Monobehaviour
    
    void Awake() {
        _magnetTrigger = GetComponentInChildren<CircleCollider2D>();
        _psMagnet = GetComponentInChildren<ParticleSystem>();
        
        _toggleTimer = GetComponent<ToggleTimer>();
        _fullMagnet = GetComponentInChildren<FullMagnet>();
        _toggleTimer.onToggle += OnToggle;
    }
    
    void OnEnable() {
        _toggleTimer.enabled = true;
                
        _psMagnet.gameObject.SetActive(true);
        SetVisible(true);
        
        _magnetTrigger.enabled = true;
        
        // Reset on every enable so that a level-3 run does not leave collect-on-finish or
        // FullMagnet on for a later run.
        _collectOnFinish = false;
        _fullMagnet.enabled = false;
        
        int level = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.Magnet);
        
        float particleSize = 0;
        // Levels 0 to 3 give a radius of 2.5, 3, 4 and 4 and a particle size of 1, 1.5, 2 and 2.
        // Any other level keeps the previous radius and sets the particle size to 0.
        switch(level) {
            case 0:                
                _radius = 2.5f;
                particleSize = 1f;
                break;
            case 1:                
                _radius = 3f;
                particleSize = 1.5f;                
                break;
            case 2:                
                _radius = 4f;
                particleSize = 2f;                
                break;
            case 3:                
                _radius = 4f;
                particleSize = 2f;           
                _collectOnFinish = true;           
                break;
            default:
                break;
        }
        
        // Applied after the switch, which also replaces the 20 set by an earlier
        // collect-on-finish.
        _magnetTrigger.radius = _radius;   
        _psMagnet.startSize = particleSize;     
                
        StartCoroutine("TimeoutCR");
    }
    
    void OnDisable() {
        _fullMagnet.enabled = false;
        
        _toggleTimer.enabled = false;
        
        SetVisible(false);
        _psMagnet.gameObject.SetActive(false);
        _magnetTrigger.enabled = false;
        
        StopCoroutine("TimeoutCR");
        StopCoroutine("MagnetCollectOnFinishCR");
        
        EventManager.FirePowerupFinished(UpgradeType.Magnet);
    }
    
    #endregion
    
    #region Routines
    
    void OnToggle() {
        SetVisible(!_isVisible);
    }
    
    private void SetVisible(bool isVisible) {
        _isVisible = isVisible;
        _psMagnet.renderer.enabled = _isVisible;        
    }
    
    
    IEnumerator TimeoutCR() {
        // With _duration 10 and totalDuration 3, it waits 7 seconds and then hands the rest to the
        // toggle timer.
        yield return new WaitForSeconds(_duration - _toggleTimer.totalDuration);
        
        _toggleTimer.StartTimer( () => {
            if (_collectOnFinish) {
                // Started by name so that OnDisable can stop it with StopCoroutine.
                StartCoroutine("MagnetCollectOnFinishCR");
            } else {
                enabled = false;
            }
        });        
    }
    
    IEnumerator MagnetCollectOnFinishCR() {
        // The wide radius pulls in items far beyond the level radius for the last 1.5 seconds,
        // with the particles hidden.
        _magnetTrigger.radius = 20f;
        SetVisible(false);
        _fullMagnet.enabled = true;
        
        yield return new WaitForSeconds(1.5f);
        
        enabled = false;
    }
    
    #endregion
}
