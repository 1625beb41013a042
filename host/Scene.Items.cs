using System;
using UnityEngine;

// The items: FxManager's explosion pools, the spitters' projectiles, the jelly walls the JellyWall powerup leaves,
// and the powerup launcher (a hatch on the left wall) with the powerup item it throws.
public static partial class Scene
{
	public static PowerupLauncher powerupLauncher;

	// The launcher hears onStartGame before GameLogic sets the run up: the part loads before the player's.
	static partial void Items()
	{
		var items = Obj("Items").transform;

		var fx = Obj("FxManager", items).AddComponent<FxManager>();
		fx.rcPlantExplode = Pool(Effect("fx_plantExplode"), fx.transform, 6);
		fx.rcRockExplode = Pool(Effect("fx_rockExplode"), fx.transform, 6);
		fx.rcMineExplode = Pool(Effect("fx_mineExplode"), fx.transform, 4);
		fx.acPlantExplode = Clip("PlantExplode");
		fx.acRockExplode = Clip("RockExplode");
		fx.acMineExplode = Clip("MineExplode");

		// a spit flies straight (no gravity) until it hits something
		var projectiles = Obj("ProjectileManager", items).AddComponent<ProjectileManager>();
		var projectile = Prefab("SpitterProjectile", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Recyclable),
			typeof(RecycleBelowFrustum), typeof(RecycleOnCleanup), typeof(SpitterProjectile));
		projectile.GetComponent<Rigidbody2D>().gravityScale = 0f;
		projectile.GetComponent<CircleCollider2D>().radius = 0.2f;
		projectiles.rcProjectiles = Pool(projectile, projectiles.transform, 10);
		projectiles.sprite1 = Sprite("Projectile1");
		projectiles.sprite2 = Sprite("Projectile2");

		var jellyWalls = Obj("JellyWallManager", items).AddComponent<JellyWallManager>();
		var jellyWall = Prefab("JellyWall", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Recyclable), typeof(RecycleBelowFrustum),
			typeof(RecycleOnCleanup), typeof(FlashableSprite), typeof(Flash), typeof(JellyWall));
		jellyWall.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.3f);
		jellyWall.GetComponent<BoxCollider2D>().isTrigger = true;
		jellyWall.GetComponent<FlashableSprite>().renderers = new SpriteRenderer[0];
		jellyWalls.jellyWalls = Pool(jellyWall, jellyWalls.transform, 6);

		// the hatch opens in the left wall; the powerup slides out of it and is thrown across the cave
		var launcher = Obj("PowerupLauncher", items);
		var visual = Obj("Visual", launcher.transform, typeof(SpriteRenderer));
		var hatch = Obj("Hatch", visual.transform, typeof(SpriteRenderer)).AddComponent<Animator>();
		var powerup = Obj("Powerup", launcher.transform, typeof(Rigidbody2D), typeof(CircleCollider2D));
		powerup.GetComponent<Rigidbody2D>().isKinematic = true;
		powerup.GetComponent<CircleCollider2D>().isTrigger = true;
		powerup.GetComponent<CircleCollider2D>().radius = 0.5f;
		Obj("Icon", powerup.transform, typeof(SpriteRenderer));
		powerup.SetActive(false);
		powerupLauncher = launcher.AddComponent<PowerupLauncher>();
		powerupLauncher.animatorHatch = hatch;
		powerupLauncher.animationPositions = new[] { new Vector3(-0.5f, 0f, 0f), new Vector3(0.3f, 0f, 0f), new Vector3(0.6f, 0.2f, 0f) };
		powerupLauncher.zoneWallDataManager = zoneWallData;
		powerupLauncher.powerup = powerup.AddComponent<Powerup>();
		powerupLauncher.visual = visual;
	}

	// An explosion: particles that play where FxManager puts them, back to the pool below the camera or on cleanup.
	static GameObject Effect(string name)
	{
		var go = Prefab(name, typeof(ParticleSystem), typeof(Recyclable), typeof(RecycleBelowFrustum), typeof(RecycleOnCleanup));
		go.GetComponent<ParticleSystem>().loop = false;
		return go;
	}
}
