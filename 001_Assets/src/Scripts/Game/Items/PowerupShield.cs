/*
 * Runs a timed shield power-up that can also break after a number of hits. OnEnable shows the
 * particle systems and the ShieldTrigger collider, sets hit points from the Shield upgrade level,
 * reveals one ShieldHp dot per point and starts TimeoutCR. Each onItemHit event with
 * KillType.Shield removes a dot, and removing the last one disables the component. Otherwise the
 * ToggleTimer blinks the particles before the timeout disables it. OnDisable hides everything and
 * raises the powerup-finished event for Shield.
 */
using UnityEngine;
using System.Collections;

public class PowerupShield : MonoBehaviour {
    private int _hp;
    private float _duration;

    // Ref
    private Collider2D _shieldTrigger;
    private bool _isVisible;
    private ParticleSystem[] _particleSystems;
    private ShieldHp[] _hpDots;
    private ToggleTimer _toggleTimer;
    
    #region Public
    
    public void StartPowerup(bool partOfSuper) {
        _duration = Singleton<UpgradeManager>.inst.GetPowerupDuration(partOfSuper);
        enabled = true;
    }
    
    #endregion
    
    #region Monobehaviour
        
    void Awake() {
        _shieldTrigger = transform.FindChild("ShieldTrigger").collider2D;
        _particleSystems = GetComponentsInChildren<ParticleSystem>();
        _hpDots = GetComponentsInChildren<ShieldHp>();
        
        _toggleTimer = GetComponent<ToggleTimer>();
        _toggleTimer.onToggle += OnToggle;
        
        EventManager.onItemHit += OnItemHit;
    }
    
    void OnEnable() {
        _toggleTimer.enabled = true;
        
        for (int i = 0; i < _particleSystems.Length; i++) {
            _particleSystems[i].gameObject.SetActive(true);
        }
        
        SetVisible(true);
        ShowHpCR();
        _shieldTrigger.enabled = true;
        
        int level = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.Shield);
        // Levels 0 to 2 give 1, 2 or 3 hits. Level 3 sets -1, which OnItemHit never counts down,
        // so that shield ends only by timeout. Other levels keep the previous _hp.
        switch(level) {
            case 0:
                _hp = 1;
                break;
            case 1:
                _hp = 2;
                break;
            case 2:
                _hp = 3;
                break;
            case 3:
                _hp = -1;
                break;
            default:
                break;
        }
        
        // Shows no dots for the unlimited -1 shield.
        if (_hp > 0) {
            StartCoroutine("ShowHpCR");
        }
        
        StartCoroutine("TimeoutCR");
        
    }
    
    void OnDisable() {
        _toggleTimer.enabled = false;
        
        SetVisible(false);
        
        for (int i = 0; i < _particleSystems.Length; i++) {
            _particleSystems[i].gameObject.SetActive(false);
        }
        _shieldTrigger.enabled = false;
        
        for (int i = 0; i < _hpDots.Length; i++) {
            _hpDots[i].enabled = false;
        }
        
        StopCoroutine("ShowHpCR");
        StopCoroutine("TimeoutCR");
        
        EventManager.FirePowerupFinished(UpgradeType.Shield);
    }
        
    #endregion
    
    #region Routines

    void OnToggle() {
        SetVisible(!_isVisible);
    }
    
    void OnItemHit(KillType killType, float value) {
        if (killType == KillType.Shield) {
            if (_hp > 0) {
                _hp--;
                // After the decrement, the index points at the last shown dot. Starting from 3
                // hits, the first hit leaves 2 and removes _hpDots[2]. This needs at least three
                // ShieldHp children.
                _hpDots[_hp].Remove();
                
                if (_hp == 0) {
                    enabled = false;
                }
            }
        }
    }
    
    private void SetVisible(bool isVisible) {
        _isVisible = isVisible;
        for (int i = 0; i < _particleSystems.Length; i++) {
            _particleSystems[i].renderer.enabled = _isVisible;
        }        
    }
    
    IEnumerator ShowHpCR() {
        // Reveals one dot every 0.2 seconds and resets each dot's rotation before enabling it.
        for (int i = 0; i < _hp; i++) {
            _hpDots[i].transform.rotation = Quaternion.identity;
            _hpDots[i].enabled = true;
            
            yield return new WaitForSeconds( 0.2f );
        }
    }
    
    IEnumerator TimeoutCR() {
        // Waits _duration minus the toggle span, so the blinking fills the end of the duration.
        yield return new WaitForSeconds(_duration - _toggleTimer.totalDuration);
        
        _toggleTimer.StartTimer(() => {
            enabled = false;
        });
    }
    
    #endregion
}
