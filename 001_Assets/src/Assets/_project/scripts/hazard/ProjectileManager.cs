/*
 * Pools spitter projectiles. Launch takes a free one, activates and places it, and sets its
 * velocity and break count. When the pool is exhausted, the launch is dropped silently.
 */
using UnityEngine;

public class ProjectileManager : Singleton<ProjectileManager>
{

	public RecyclablePrefab rcProjectiles;

	public Sprite sprite1;
	public Sprite sprite2;

	protected ProjectileManager()
	{
	}

	void Awake()
	{
		rcProjectiles.Create();
	}

	public void Launch(Vector2 velocity, Vector2 position, int hitsToBreak)
	{
		GameObject projectile = rcProjectiles.GetNextFree();

		if(projectile != null)
		{
			projectile.SetActive(true);
			projectile.transform.position = position;
			projectile.rigidbody2D.velocity = velocity;

			projectile.GetComponent<SpitterProjectile>().SetHitsToBreak(hitsToBreak);
		}
	}
}
