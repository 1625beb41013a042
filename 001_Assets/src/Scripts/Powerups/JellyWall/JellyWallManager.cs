/*
 * Handles the jelly wall powerup. While it is active, each landing on a surface without
 * RockDestroy records a spot just behind the contact, and the next jump spawns a pooled wall
 * there, aligned to the surface. A pickup enables this component one frame later, and the finished
 * event disables it.
 */
using UnityEngine;
using System.Collections;

public class JellyWallManager : MonoBehaviour {

	public RecyclablePrefab jellyWalls;

	private Vector2 _nextPosition;
	private Quaternion _nextRotation;
	private bool _placeOnJump;

	private void Awake () {
		jellyWalls.Create();
		EventManager.onPowerupPickup += OnPowerupPickup;
		EventManager.onPowerupFinished += OnPowerupFinished;
		// Starts disabled so nothing is placed before a pickup, while the Awake subscriptions stay
		// live regardless.
		this.enabled = false;
	}

	private void OnPowerupFinished(UpgradeType powerupType) {
		if(powerupType == UpgradeType.JellyWall) {
			this.enabled = false;
		}
	}

	private void OnPowerupPickup(Vector2 pos, UpgradeType powerupType, bool partOfSuper) {
		if(powerupType == UpgradeType.JellyWall) {
			StartCoroutine("EnableCR");
		}
	}

	private IEnumerator EnableCR() {
		// Waits one frame before enabling, so OnEnable's subscriptions start on the next frame.
		yield return null;
		this.enabled = true;
	}

	private void OnEnable() {
		EventManager.onPlayerJump += HandleonPlayerJump;
		EventManager.onPlayerLand += OnPlayerLand;
		// Cleared so that a landing stored during an earlier activation cannot spawn a wall.
		_placeOnJump = false;
	}

	private void OnDisable() {
		EventManager.onPlayerJump -= HandleonPlayerJump;
		EventManager.onPlayerLand -= OnPlayerLand;
	}

	private void OnPlayerLand(Collision2D coll) {
		RockDestroy rd = coll.collider.transform.parent.gameObject.GetComponent<RockDestroy>();
		// Landings on objects whose parent carries RockDestroy are skipped, so no wall is placed
		// there.
		if(rd == null) {
			_placeOnJump = true;
			Vector2 normal = coll.contacts[0].normal;
			// For example, a contact at (2, 5) with normal (1, 0) gives a position of (1.9, 5).
			// The angle is atan2(0, 1) = 0°, minus 90 gives -90° about Z, which turns the wall's
			// up axis onto the normal.
			_nextPosition = coll.contacts[0].point - normal*0.1f;
			_nextRotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(normal.y, normal.x) - 90);
		}
	}

	private void HandleonPlayerJump() {
		if(_placeOnJump) {
			GameObject go = jellyWalls.GetNextFree();
			go.SetActive(true);
			go.transform.position = _nextPosition;
			go.transform.rotation = _nextRotation;
			// Cleared so that each landing produces at most one wall.
			_placeOnJump = false;
			EventManager.FireJellyWallSpawned();
		}
	}
}
