using UnityEngine;

/// <summary>
/// Used to determine when a player collides with the end of a growing plant.
/// </summary>
public class GrowPlantTrigger : MonoBehaviour {

    /// <summary>
    /// The KillType associated with this GrowPlant, set this appropriately from GrowPlant
    /// </summary>
    public KillType killType;

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
		{
			EventManager.FireGameOver(killType);
		}
    }
}
