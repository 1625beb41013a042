/*
 * A pickup that, when enabled, picks a random upgrade from those unlocked at the player's level
 * and stays frozen with its collider off until Launch throws it. A wall freezes it, the player's
 * jelly collects it, and a growing plant consumes it.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {

	public float cycleInterval = 1f;

	[HideInInspector]
	public UpgradeType powerupType;
	private SpriteRenderer _icon;

	private void Awake () {
		_icon = transform.FindChild("Icon").GetComponent<SpriteRenderer>();
	}

	private void OnEnable() {
		int playerLevel = Singleton<SaveManager>.inst.playerLevel;
		// At level 0 or below nothing is reset, so the previous type, icon and physics state
		// remain.
		if(playerLevel<=0) {
			return;
		}

		rigidbody2D.isKinematic = true;
		collider2D.enabled = false;

		// make powerup appear up to the current level
		int nUnlocked = (playerLevel+1)/2;
		// Range excludes its maximum, so level 5 gives 3 choices, 0 to 2, mapped to the odd ids 1,
		// 3 and 5.
		int upgradeId = Random.Range(0, nUnlocked);
		upgradeId = (upgradeId * 2) + 1;
		powerupType = (UpgradeType)upgradeId;
		_icon.sprite = Singleton<UpgradeManager>.inst.GetUpgradeIcon(powerupType);
	}

	private void OnDisable() {
		StopCoroutine("CycleCR");
	}

	public void Launch(Vector2 vel) {
		rigidbody2D.isKinematic = false;
		collider2D.enabled = true;
		rigidbody2D.velocity = vel;
	}

	private void OnTriggerEnter2D (Collider2D other) {
		// Freezes it against the wall but keeps checking the tags below in the same call.
		if(other.gameObject.layer == (int)CollisionLayer.Wall) {
			rigidbody2D.isKinematic = true;
		}

		if(other.CompareTag("PlayerJelly")) {
			gameObject.SetActive(false);
			EventManager.FirePowerupPickup(transform.position, powerupType, false);
		}

		bool isLeftPlant = other.CompareTag("GrowPlantLeft");
		bool isRightPlant = other.CompareTag("GrowPlantRight");

		if(isLeftPlant || isRightPlant) {
			if(isLeftPlant) {
				// Uses a fixed 0.9 instead of the upgrade manager's slow-down time used by the
				// wall.
				EventManager.FireItemHit(KillType.GrowPlantLeft, 0.9f);
			} else if(isRightPlant){
				EventManager.FireItemHit(KillType.GrowPlantRight, 0.9f);
			}

			gameObject.SetActive(false);
		}
	}
}
