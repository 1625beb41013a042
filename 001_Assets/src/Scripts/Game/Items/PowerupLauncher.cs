/*
 * Places a launcher hatch on the left wall as the wall grows during a run, then sends a powerup
 * out of it once the camera climbs to it. Game start subscribes to setup and cleanup. Setup resets
 * the counters and, only when the saved player level is above zero, listens for wall-height
 * increases and camera moves. At each checkpoint a roll may place the launcher and record its
 * height; the first camera move whose top edge passes that height starts the spawn coroutine,
 * which tweens the powerup through three offsets and launches it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerupLauncher : MonoBehaviour {
    public Animator animatorHatch;
    /// <summary>
    /// Offsets from the launcher position; indices 0, 1 and 2 are read, so at least three entries
    /// are required.
    /// </summary>
    public Vector3[] animationPositions;
    public ZoneWallDataManager zoneWallDataManager;    
    public Powerup powerup;
    public GameObject visual;
    
    public int peekOffset = 10;
    public int startOffset = -5;
    public int interval = 30;
    /// <summary>
    /// Each checkpoint places the launcher with probability _currentChance / chanceBase.
    /// </summary>
    public int chanceBase = 8;
    
    private int _nextHeight = 0;
    /// <summary>
    /// -1 means no spawn is pending; PlaceLauncher sets it to the launcher's height.
    /// </summary>
    private int _nextPowerupHeight = 0;
    private int _currentChance;
    
    // Monobehaviour
    void Awake() {
        EventManager.onMainMenu += OnMainMenu;
        EventManager.onStartGame += OnStartGame;
        
        visual.SetActive(false);
    }

    void OnMainMenu() {
        visual.SetActive(false);
        powerup.gameObject.SetActive(false);
        
        EventManager.onGameSetup -= OnGameSetup;
        EventManager.onGameCleanup -= OnGameCleanup;
        EventManager.onCameraMove -= OnCameraMove;
        ZoneWallDataManager.onHeightIncrease -= OnWallHeightIncrease;
    }
    
    // Routine
    void OnStartGame() {
        // Removing before adding keeps a single subscription if start game fires more than once.
        EventManager.onGameSetup -= OnGameSetup;
        EventManager.onGameSetup += OnGameSetup;
        
        EventManager.onGameCleanup -= OnGameCleanup;
        EventManager.onGameCleanup += OnGameCleanup;
    }

    void OnGameCleanup() {
        StopCoroutine("SpawnPowerupCR");
        EventManager.onCameraMove -= OnCameraMove;
        ZoneWallDataManager.onHeightIncrease -= OnWallHeightIncrease;
    }

    void OnGameSetup() {
        // With the defaults the first checkpoint is 30 + (-5) = 25, then 55, 85 and so on.
        _nextHeight = interval + startOffset;
        _nextPowerupHeight = -1;
        _currentChance = 1;
        
        visual.SetActive(false);
        powerup.gameObject.SetActive(false);

        if (Singleton<SaveManager>.inst.playerLevel > 0) {
            EventManager.onCameraMove += OnCameraMove;
            ZoneWallDataManager.onHeightIncrease += OnWallHeightIncrease;
        }
    }

	
    void OnWallHeightIncrease(int height) {
        if (height > _nextHeight) {
            float randomVal = UnityEngine.Random.Range(0f, 1f);
            // The chance doubles after each miss, so with chanceBase 8 the rolls are 1/8, 2/8 and
            // 4/8, and the fourth is 8/8, which always places. A success resets it to 1.
            if (randomVal < ((float)_currentChance / chanceBase)) {
                _currentChance = 1;
                PlaceLauncher();
                PositionPowerup();
            } else {
                _currentChance *= 2;
            }                            
            
            // Only one checkpoint is advanced per event, even if the height jumped past several.
            _nextHeight += interval;            
        } 
    }
    
    private void OnCameraMove(Frustum2D frustum) {
        // A positive value means a launcher is placed and waiting for the camera.
        if (_nextPowerupHeight > 0) {
            if (frustum.yMax > _nextPowerupHeight) {
                _nextPowerupHeight = -1;                
                StartCoroutine("SpawnPowerupCR");
            }
        }
    }

    void PlaceLauncher() {        
		float xLeft = SampleWallLeft(_nextHeight);
        transform.position = new Vector3(xLeft, _nextHeight, 0f);

        visual.SetActive(true);

        // Freezes the hatch until SpawnPowerupCR restarts it.
        animatorHatch.speed = 0f;

        _nextPowerupHeight = _nextHeight;
    }
    
    void PositionPowerup() {
        // Cancels any spawn in progress and its tweens, so a moved launcher doesn't drive the
        // powerup along the old path.
        StopCoroutine("SpawnPowerupCR");
        List<GoTween> tweens = Go.tweensWithTarget(powerup.transform, false);
        for (int i = 0; i < tweens.Count; i++) {
            Go.removeTween(tweens[i]);
        }
        powerup.transform.position = transform.position + animationPositions[0];
    }

	private float SampleWallLeft(float height){
		return zoneWallDataManager.GetXLeft(height);
	}

    private IEnumerator SpawnPowerupCR() {        
        powerup.gameObject.SetActive(true);
        powerup.transform.position = transform.position + animationPositions[0];//move to free spot
        // Moves to offset 1 over 1 s, then to offset 2 over 0.2 s, then launches with velocity (8,
        // 0).
        powerup.transform.positionTo(1.0f, transform.position + animationPositions[1]).setOnCompleteHandler(
            (tween) => {
                powerup.transform.positionTo(0.2f, transform.position + animationPositions[2]).setOnCompleteHandler(
                    (tweenB) => {	                    
	                    powerup.Launch(Vector2.right * 8f);
	                }
                );                
            }
        );
        
        // The hatch starts opening 1.15 s after the tweens begin, just before the second tween
        // ends at 1.2 s.
        yield return new WaitForSeconds(1.15f);
        animatorHatch.speed = 1f;
        animatorHatch.Play("Anim_shortCut_HatchOpen", 0, 0f);
    }
}
