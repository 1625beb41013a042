/*
 * Acts as a temporary wall whose colliders switch on half a second after it is enabled and off
 * when it is disabled. When a player, plant or kill trigger enters, it destroys itself after a
 * flash; plant hits also report an item hit and add score.
 */
using UnityEngine;
using System.Collections;

public class JellyWall : MonoBehaviour {

	private Flash _flash;
	private Collider2D[] _colliders;

	private void Awake () {
		_flash = GetComponent<Flash>();
		_colliders = GetComponents<Collider2D>();
	}

	private void OnEnable() {
		StartCoroutine("EnableColliderCR");
	}

	/// <summary>
	/// Resets the flash and turns the colliders off, so a recycled instance again waits the
	/// half-second delay.
	/// </summary>
	private void OnDisable() {
		_flash.Reset();
		StopCoroutine("EnableColliderCR");
		SetCollidersEnabled(false);
	}

	private void OnTriggerEnter2D (Collider2D other) {

		bool isPlayer = other.CompareTag("Player") || other.CompareTag("PlayerJelly") || other.CompareTag("PlayerShield");
		bool isLeftPlant = other.CompareTag("GrowPlantLeft");
		bool isRightPlant = other.CompareTag("GrowPlantRight");
		bool isKillTrigger = other.CompareTag("KillTrigger");

		// Player and kill-trigger contacts only destroy the wall; events and score go to plants
		// alone.
		if(isLeftPlant || isRightPlant || isKillTrigger || isPlayer) {
			StartDestroy();

			float slowDownTime = Singleton<UpgradeManager>.inst.slowDownTime;

			if(isLeftPlant) {
				EventManager.FireItemHit(KillType.GrowPlantLeft, slowDownTime);
			} else if(isRightPlant) {
				EventManager.FireItemHit(KillType.GrowPlantRight, slowDownTime);
			}

			if(isLeftPlant || isRightPlant) {
				EventManager.FireAddScore(10, 0, ScoreType.JellyWallHit);
			}
		}
	}

	private void StartDestroy() {
		// Colliders go off first so further trigger entries during the flash cannot start a second
		// destroy.
		SetCollidersEnabled(false);
		_flash.StartFlash(()=>{
			GetComponent<Recyclable>().Recycle();
			Singleton<FxManager>.inst.PlantExplodeFx(transform.position);
		});
	}

	private IEnumerator EnableColliderCR() {
		yield return new WaitForSeconds(0.5f);
		SetCollidersEnabled(true);
	}

	private void SetCollidersEnabled(bool isEnabled) {
		for(int i = 0; i < _colliders.Length; i++) {
			_colliders[i].enabled = isEnabled;
		}
	}
}
