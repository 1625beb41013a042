/*
 * Runs the sticky powerup for a duration taken from the upgrade manager. Enabling shows the
 * particles, starts a timeout and listens for wall collisions; disabling hides them and reports
 * the powerup finished. Near the end a toggle timer blinks the particle renderer, then disables
 * the component. At upgrade level 2 or higher, wall hits may drop a pickup. The static
 * MutateWallType turns mud into rock at any level, and ice into rock from level 1, while the
 * powerup is active.
 */
using UnityEngine;
using System.Collections;

public class PowerupSticky : MonoBehaviour {
    private float _duration;
    
    // Ref
    private ParticleSystem _ps;
    private ToggleTimer _toggleTimer;
    
    // State
    private bool _isVisible;
    private int _powerupLevel;
    
    #region Public
    
    /// <summary>
    /// _duration is set before enabled becomes true, because OnEnable starts TimeoutCR and its wait
    /// reads the value at once.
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
    }
    
    void OnEnable() {
        _toggleTimer.enabled = true;
        
        _ps.gameObject.SetActive(true);
        SetVisible(true);
        
        // The level is read once per activation and gates the pickup drops below.
        _powerupLevel = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.Sticky);
        
        StartCoroutine("TimeoutCR");
        
        PlayerWallCollision.onWallCollision += OnWallCollision;
    }
    
    void OnDisable() {
        _toggleTimer.enabled = false;
        
        SetVisible(false);
        _ps.gameObject.SetActive(false);
        
        StopCoroutine("TimeoutCR");
        
        EventManager.FirePowerupFinished(UpgradeType.Sticky);
        
        PlayerWallCollision.onWallCollision -= OnWallCollision;
    }
        
    #endregion
    
    #region Routines
    
    void OnWallCollision(Collision2D coll, WallType wt) {
        if (_powerupLevel >= 2) {
            // Drop chance is 10% by default, 20% on mud and 50% on ice.
            float chance = 0.1f;
            
            if (wt == WallType.Mud) {
                chance = 0.2f;
            }
            
            if (wt == WallType.Ice) {
                chance = 0.5f;
            }
            
            if (Random.Range(0f, 1f) < chance) {
                PickupType pt = PickupType.GummyOne;
                
                // Process
                pt = Singleton<UpgradeManager>.inst.ProcessPickupType(pt, transform.position.y);     
                
                Singleton<Zone>.inst.pickupsTrack.PlacePickupManually(pt, transform.position);
            }
        }
    }
    
    void OnToggle() {
        SetVisible(!_isVisible);
    }
    
    private void SetVisible(bool isVisible) {
        _isVisible = isVisible;
        _ps.renderer.enabled = isVisible;        
    }
    
    IEnumerator TimeoutCR() {
        // Waiting for the duration minus the blink time makes the blinking end at the full
        // duration: with a duration of 10 and a totalDuration of 2, the blinking runs from 8 s to
        // 10 s.
        yield return new WaitForSeconds(_duration - _toggleTimer.totalDuration);
        
        _toggleTimer.StartTimer(() => {
            enabled = false;
        });
    }
    
    #endregion
    
    public static WallType MutateWallType(WallType wallType) {
        if (Singleton<Player>.inst.IsPowerupActive(UpgradeType.Sticky)) {
            
            int level = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.Sticky);
            
            // Each match returns early, so a wall type is converted at most once.
            if (level >= 0) {
                if (wallType == WallType.Mud) {
                    EventManager.FireStickyUpgradeToMud();
                    return WallType.Rock;
                }
            }
            
            if (level >= 1) {                
                if (wallType == WallType.Ice) {
                    EventManager.FireStickyUpgradeToIce();
                    return WallType.Rock;
                }
            }
        }
        
        return wallType;
    }
}
