/*
 * Holds the scene references and settings that the game-logic states use. It switches growth or
 * colliders for all plants in growPlants at once.
 */
using UnityEngine;

public class GameLogicModel : MonoBehaviour
{
	public ZoneManager zoneManager;
	public LevelData levelDataGame;
	public LevelData levelDataMenu;
	public GameObject startSet;

	public GrowBonesPlant[] growPlants;

	public float waitForResultDuration = 2f;


	public GameLogicModel()
	{}


	void Awake()
	{}


	public void SetGrowPlantsEnabled( bool isEnabled )
	{
		for( int i = 0; i < growPlants.Length; i++ )
			growPlants[i].enabled = isEnabled;
	}


	public void SetGrowPlantsCollidersEnabled( bool isEnabled )
	{
		for( int i = 0; i < growPlants.Length; i++ )
			growPlants[i].EnableColliders( isEnabled );
	}
}
