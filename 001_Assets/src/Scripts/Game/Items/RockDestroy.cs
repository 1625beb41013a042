/*
 * Breaks a rock when a trigger tagged as a left or right grow plant enters it. It reports an item
 * hit, flashes a solid colour for 0.12 s, recycles the rock and plays an explosion effect. If the
 * player is standing on the rock, it also launches the player away. Standing is set by collision
 * contact and cleared on any player jump; OnEnable resets the state for reuse.
 */
using UnityEngine;
using System.Collections;

public class RockDestroy : MonoBehaviour {
    private bool _playerOnRock = false;
    private bool _destroying = false;
    private Vector2 _playerPos;
    
    // Ref
    private SpriteRenderer _sprt;
    
    #region Monobehaviour
    
    void Awake() {
        _sprt = GetComponent<SpriteRenderer>();
    }
    
    void OnPlayerJump() {
        _playerOnRock = false;
    }
    
    void OnEnable() {
        _playerOnRock = false;
        _destroying = false;
        _sprt.material = Singleton<MaterialManager>.inst.spritesDefault;
        EventManager.onPlayerJump += OnPlayerJump;
    }
    
    void OnDisable() {
        StopCoroutine("RockDestroyCR");
        EventManager.onPlayerJump -= OnPlayerJump;
    }
    
    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.collider.CompareTag("Player")) {
            _playerOnRock = true;
            // Only the first contact point is kept; the launch direction is taken from the rock's
            // centre toward it.
            _playerPos = coll.contacts[0].point;
        }
    }
    
    void OnTriggerEnter2D(Collider2D other) {
        bool isPlantLeft = other.CompareTag("GrowPlantLeft");
        bool isPlantRight = other.CompareTag("GrowPlantRight");
        
        // _destroying stops a second trigger from starting another coroutine during the flash.
        if ((isPlantLeft || isPlantRight) && !_destroying) {
            _destroying = true;
            if (isPlantLeft) {
                EventManager.FireItemHit(KillType.GrowPlantLeft, 0.9f);
            } else if (isPlantRight) {
                EventManager.FireItemHit(KillType.GrowPlantRight, 0.9f);
            }

            StartCoroutine("RockDestroyCR");
        }
    }
    
    #endregion
    
    #region Routines
    
    IEnumerator RockDestroyCR() {
        _sprt.material = Singleton<MaterialManager>.inst.spritesSolidColor;
        
        yield return new WaitForSeconds(0.12f);
        
        _sprt.material = Singleton<MaterialManager>.inst.spritesDefault;
        
        GetComponent<Recyclable>().Recycle();
        Singleton<FxManager>.inst.RockExplodeFx(transform.position);
        
         // Launch
        if (_playerOnRock) {
            // A contact above and to the right of the centre gives an up-right unit direction.
            PlayerJellyPull.FireLaunchCharacter((_playerPos - (Vector2)transform.position).normalized);
        }
        
    }
    
    #endregion
}
