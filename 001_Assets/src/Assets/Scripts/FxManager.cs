/*
 * Plays an explosion effect, with its sound, for three kinds of objects. Awake calls Create on
 * each pool before any effect can be requested. Each public method passes its pool and clip to
 * PlayFx. PlayFx plays the clip, takes the next free pooled object, activates it at the position
 * and plays its particle system.
 */
using UnityEngine;

public class FxManager : Singleton<FxManager>
{
	public RecyclablePrefab rcPlantExplode;
	public AudioClip acPlantExplode;

	public RecyclablePrefab rcMineExplode;
	public AudioClip acMineExplode;

	public RecyclablePrefab rcRockExplode;
	public AudioClip acRockExplode;


	protected FxManager()
	{}


	void Awake()
	{
		rcPlantExplode.Create();
		rcRockExplode.Create();
		rcMineExplode.Create();
	}


	public void PlantExplodeFx( Vector2 position )
	{
		PlayFx( position, rcPlantExplode, acPlantExplode );
	}


	public void RockExplodeFx( Vector2 position )
	{
		PlayFx( position, rcRockExplode, acRockExplode );
	}


	public void MineExplodeFx( Vector2 position )
	{
		PlayFx( position, rcMineExplode, acMineExplode );
	}


	void PlayFx( Vector2 position, RecyclablePrefab rc, AudioClip ac )
	{
		SoundKit.instance.playSound( ac );

		GameObject go = rc.GetNextFree();
		// When the pool has no free object, only the sound plays.
		if( go != null )
		{
			go.SetActive( true );
			go.transform.position = position;
			go.GetComponent<ParticleSystem>().Play( true );
		}
	}
}
