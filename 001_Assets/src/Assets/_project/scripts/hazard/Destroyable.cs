using UnityEngine;

public class Destroyable : MonoBehaviour 
{
	/// <summary>
	/// What the player died of when this hazard kills him, set in the inspector
	/// </summary>
	public KillType killType;

	public System.Action onDestroy;
	public System.Action onKillPlayer;

	/// <summary>
	/// Called by the hazard for every collider entering one of its triggers
	/// </summary>
	public void EvaluateIncoming(Collider2D other)
	{
		if(other.CompareTag("PlayerShield"))
		{
			if(onDestroy != null) onDestroy();
			EventManager.FireItemHit(KillType.Shield, 0);
		}
		else if(other.CompareTag("GrowPlantLeft") || other.CompareTag("GrowPlantRight"))
		{
			if(onDestroy != null) onDestroy();
			EventManager.FireItemHit(other.CompareTag("GrowPlantLeft") ? KillType.GrowPlantLeft : KillType.GrowPlantRight, 0.9f);
		}
		else if(other.CompareTag("Player") || other.CompareTag("PlayerJelly"))
		{
			if(!Singleton<Player>.inst.IsPowerupActive(UpgradeType.Shield))
			{
				EventManager.FireGameOver(killType);
				if(onKillPlayer != null) onKillPlayer();
			}
		}
	}
}
