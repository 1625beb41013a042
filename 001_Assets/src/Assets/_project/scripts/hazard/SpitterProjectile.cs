/*
 * A projectile that breaks after a set number of solid collisions and ends the game if it hits the
 * player without an active shield. The player's shield destroys it, reports a shield kill and
 * drops a gummy pickup where it was. Non-fatal hits play a sound and briefly flash a solid-color
 * material.
 */
using UnityEngine;
using System.Collections;

public class SpitterProjectile : MonoBehaviour
{
	private int 					_numHits;
	private int						_hitsToBreak = 1;

	private Recyclable				_recyclable;
	private SpriteRenderer      	_spriteRenderer;

	public void SetHitsToBreak(int hitsToBreak)
	{
		_hitsToBreak = hitsToBreak;

		// A count other than 1 or 2 keeps whatever sprite was last set.
		if(_hitsToBreak == 1)
		{
			_spriteRenderer.sprite = Singleton<ProjectileManager>.inst.sprite1;
		}
		else if(_hitsToBreak == 2)
		{
			_spriteRenderer.sprite = Singleton<ProjectileManager>.inst.sprite2;
		}
	}

	void Awake()
	{
		_recyclable = GetComponent<Recyclable>();
		tag = "KillTrigger";
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void OnEnable()
	{
		// Pooled reuse needs the hit count and material reset on each activation, in case a flash
		// was cut off.
		_numHits = 0;
		renderer.material = Singleton<MaterialManager>.inst.spritesDefault;
	}

	void OnDisable()
	{
		StopCoroutine("FlashCR");
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("PlayerShield"))
		{
			DestroyProjectile();
			EventManager.FireItemHit(KillType.Shield, 0);

			PickupType pt = PickupType.GummyOne;

			// The integer Range returns 0 or 1, so each gummy has even odds before the upgrade
			// manager adjusts it by height.
			if(Random.Range(0, 2) == 0)
				pt = PickupType.GummyTwo;

			pt = Singleton<UpgradeManager>.inst.ProcessPickupType(pt, transform.position.y);

			Singleton<Zone>.inst.pickupsTrack.PlacePickupManually(pt, transform.position);

		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		bool hittingPlayer = coll.collider.CompareTag("Player") ||coll.collider.CompareTag("PlayerJelly");

		if(hittingPlayer && !Singleton<Player>.inst.IsPowerupActive(UpgradeType.Shield))
		{
			StartCoroutine("FlashCR");
			EventManager.FireGameOver(KillType.SpitterProjectile);

		}
		else if(!coll.collider.isTrigger)
		{
			// Trigger colliders do not count as hits. With hitsToBreak 2, the first solid hit
			// flashes and the second breaks the projectile.
			_numHits++;

			if(_numHits >= _hitsToBreak)
			{
				DestroyProjectile();
			}
			else
			{
				SoundKit.instance.playSound(Singleton<AudioManager>.inst.acProjectileHit, 0.9f);
				StartCoroutine("FlashCR");
			}
		}
	}

	void DestroyProjectile()
	{
		Singleton<FxManager>.inst.PlantExplodeFx(_recyclable.transform.position);
		_recyclable.Recycle();
	}

	IEnumerator FlashCR()
	{
		renderer.material = Singleton<MaterialManager>.inst.spritesSolidColor;
		yield return new WaitForSeconds(0.08f);
		renderer.material = Singleton<MaterialManager>.inst.spritesDefault;
	}
}
