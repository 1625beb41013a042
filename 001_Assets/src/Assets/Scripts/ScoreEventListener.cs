/*
 * Turns gameplay events into score. Bounces counted between landings are awarded on the next
 * landing, and shield kills give a flat 10. While a Sticky powerup is active, each landing also
 * pays a level-based bonus through a handler that is attached on pickup and removed when the
 * powerup finishes.
 */
using UnityEngine;

public class ScoreEventListener : MonoBehaviour {

	int _numBounces;

	void Awake()
	{
		EventManager.onGameSetup += OnGameSetup;
		EventManager.onItemHit += OnItemHit;
		EventManager.onPlayerBounce += OnPlayerBounce;
		EventManager.onPlayerLand += OnPlayerLand;
		EventManager.onPowerupPickup += OnPowerupPickup;
		EventManager.onPowerupFinished += OnPowerupFinished;
	}

	void OnPowerupPickup (Vector2 pos, UpgradeType upgradeType, bool partOfSuper)
	{
		if(upgradeType == UpgradeType.Sticky)
			EventManager.onPlayerLand += StickyBonus;
	}

	void OnPowerupFinished (UpgradeType upgradeType)
	{
		if(upgradeType == UpgradeType.Sticky)
			EventManager.onPlayerLand -= StickyBonus;
	}

	void OnPlayerLand (Collision2D coll)
	{
		if(_numBounces > 0) {
			EventManager.FireAddScore (_numBounces, 0, ScoreType.Bounce);
			_numBounces = 0;
		}
	}

	void OnGameSetup ()
	{
		_numBounces = 0;
		// Detaching here keeps a Sticky handler left from the previous game from paying out in the
		// new one.
		EventManager.onPlayerLand -= StickyBonus;
	}

	void OnItemHit (KillType killType, float value)
	{
		if(killType == KillType.Shield)
			EventManager.FireAddScore (10, 0, ScoreType.ShieldKill);
	}

	void OnPlayerBounce ()
	{
		_numBounces++;
	}

	void StickyBonus(Collision2D coll) 
	{
		int level = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.Sticky);
		int bounceAmount = 0;
		// Sticky levels 0 to 3 pay 1, 2, 3 or 5; any other level pays 0.
		switch(level) {
			case 0:
				bounceAmount = 1;
				break;
			case 1:
				bounceAmount = 2;
				break;
			case 2:
				bounceAmount = 3;
				break;
			case 3:
				bounceAmount = 5;
				break;
		}
		EventManager.FireAddScore(bounceAmount, 0, ScoreType.StickBonus);
	}
}
