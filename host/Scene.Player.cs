using System;
using UnityEngine;

// The player: the jelly with its components, eyes, colliders, death particles and powerups; its jelly sprite;
// the collision effects and the slime it leaves on the walls; both grow plants; the height markers.
public static partial class Scene
{
	static partial void PlayerPart()
	{
		var walls = WallQueries();

		// The height markers hear onStartGame before GameLogic (then GLReady's onGameSetup), the player after it
		// (after GLReady's onGameCleanup): the objects wake in this order.
		HeightMarkers();
		logicObject = Obj("GameLogic");

		var go = Obj("Player");
		player = go.transform;
		var body = go.AddComponent<Rigidbody2D>();
		body.isKinematic = true;

		// the drag collider first: a touch on the jelly finds it before the body's own collider
		var drag = Obj("DragCollider", player).AddComponent<CircleCollider2D>();
		drag.radius = 1.2f;
		drag.isTrigger = true;
		var main = Obj("MainCollider", player, typeof(Collision2DEvents), typeof(CollisionStay2DEvents)).AddComponent<CircleCollider2D>();
		main.tag = "Player";
		main.radius = 0.5f;
		main.sharedMaterial = new PhysicsMaterial2D("Jelly") { friction = 0.1f };
		main.enabled = false;

		var eyes = Obj("Eyes", player).transform;
		Obj("sprtEyes", eyes, typeof(SpriteRenderer));
		Obj("sprtPupilLeft", eyes, typeof(SpriteRenderer)).transform.localPosition = new Vector3(-0.15f, 0.05f, 0f);
		Obj("sprtPupilRight", eyes, typeof(SpriteRenderer)).transform.localPosition = new Vector3(0.15f, 0.05f, 0f);

		var dies = Obj("prefab_fx_jellyDies", player, typeof(ParticleSystem));
		Obj("fx_jellyDrops", dies.transform, typeof(ParticleSystem));

		PlayerPowerups();

		// the jelly's reference points take its tag: pickups, hazards and the powerup item look for "PlayerJelly"
		var jelly = Obj("Jelly", null, typeof(MeshRenderer));
		jelly.tag = "PlayerJelly";
		var jellySprite = jelly.AddComponent<JellySprite>();

		// PlayerEyes, PlayerJellyPull and PlayerWallCollision build their machines in Start, before Player.Start
		var eyesModel = go.AddComponent<PlayerEyesModel>();
		eyesModel.eyesParent = eyes;
		eyesModel.sprtResting = Sprite("EyesResting");
		eyesModel.sprtHuh = Sprite("EyesHuh");
		eyesModel.sprtOpen = Sprite("EyesOpen");
		eyesModel.sprtClosed = Sprite("EyesClosed");
		go.AddComponent<PlayerEyes>();
		go.AddComponent<PlayerJellySprite>().jellySprite = jellySprite;
		go.AddComponent<JellyStretch>();
		go.AddComponent<PlayerPanInput>().dragCollider = drag;
		var pull = go.AddComponent<PlayerJellyPullModel>();
		pull.acStretchLoop = Clip("JellyStretchLoop");
		pull.acJellyRelease = Clip("JellyRelease");
		pull.acJellyPress = Clip("JellyPress");
		pull.rockHitLayerMask = 1 << (int)CollisionLayer.Wall;
		go.AddComponent<PlayerJellyPull>();
		var wallCollision = go.AddComponent<PlayerWallCollisionModel>();
		wallCollision.slimeManager = Slime(walls);
		wallCollision.acLand = Clip("Land");
		wallCollision.acBounceSurface = Clip("BounceSurface");
		wallCollision.acSlideMud = Clip("SlideMud");
		wallCollision.acSlideIce = Clip("SlideIce");
		go.AddComponent<PlayerWallCollision>();

		// off until a state turns them on
		go.AddComponent<PlayerAnimation>().enabled = false;
		go.AddComponent<PlayerPhysics>().enabled = false;
		go.AddComponent<PlayerStay>().enabled = false;
		go.AddComponent<PlayerWindForce>().enabled = false;
		go.AddComponent<PlayerJellyFollow>();
		go.AddComponent<PlayerParticles>();
		var model = go.AddComponent<PlayerModel>();
		model.acPlayerDies = Clip("PlayerDies");
		model.forceMultiplier = 8f;
		go.AddComponent<Player>();

		var fx = Obj("CollisionFxManager").AddComponent<CollisionFxManager>();
		fx.psBounce = Obj("fx_bounce", fx.transform).AddComponent<ParticleSystem>();
		fx.psRockLand = Obj("fx_rockLand", fx.transform).AddComponent<ParticleSystem>();
		fx.psMud = Obj("fx_mud", fx.transform).AddComponent<ParticleSystem>();
		fx.psIce = Obj("fx_ice", fx.transform).AddComponent<ParticleSystem>();

		growPlants.Add(GrowPlant("GrowPlantLeft", true, walls));
		growPlants.Add(GrowPlant("GrowPlantRight", false, walls));
	}

	// The cave's wall queries (the plants and the slime follow the walls); made here while the cave is not in the scene.
	static ZoneWallDataManager WallQueries()
	{
		var found = managers.FindChild("ZoneWallDataManager");
		return found != null ? found.GetComponent<ZoneWallDataManager>() : Obj("ZoneWallDataManager", managers).AddComponent<ZoneWallDataManager>();
	}

	// Each powerup is a child that starts disabled; its trigger is off until the powerup runs.
	static void PlayerPowerups()
	{
		var shield = Powerup<PowerupShield>("PowerupShield");
		var trigger = Obj("ShieldTrigger", shield.transform).AddComponent<CircleCollider2D>();
		trigger.tag = "PlayerShield";
		trigger.radius = 1f;
		trigger.isTrigger = true;
		trigger.enabled = false;
		for (int i = 0; i < 3; i++)
			Obj("HpDot" + i, shield.transform, typeof(ToggleTimer), typeof(SpriteRenderer)).AddComponent<ShieldHp>().enabled = false;

		var magnet = Powerup<PowerupMagnet>("PowerupMagnet");
		var magnetTrigger = Obj("MagnetTrigger", magnet.transform).AddComponent<CircleCollider2D>();
		magnetTrigger.tag = "Magnet";
		magnetTrigger.isTrigger = true;
		magnetTrigger.enabled = false;
		var full = Obj("FullMagnet", magnet.transform);
		Obj("Ring0", full.transform, typeof(SpriteRenderer));
		Obj("Ring1", full.transform, typeof(SpriteRenderer));
		full.AddComponent<FullMagnet>().enabled = false;

		Powerup<PowerupSticky>("PowerupSticky");
		Powerup<PowerupJellyWall>("PowerupJellyWall");
		Powerup<PowerupSuper>("PowerupSuper");
	}

	static T Powerup<T>(string name) where T : MonoBehaviour
	{
		var go = Obj(name, player, typeof(ToggleTimer));
		Obj("ps" + name, go.transform, typeof(ParticleSystem));
		var powerup = go.AddComponent<T>();
		powerup.enabled = false;
		return powerup;
	}

	// The slime strips along the walls where the jelly touched them.
	static SlimeManager Slime(ZoneWallDataManager walls)
	{
		var go = Obj("SlimeManager");
		var pool = go.AddComponent<TiledLinePool>();
		Obj("Source", go.transform).AddComponent<SpriteRenderer>().sharedMaterial = managers.FindChild("MaterialManager").GetComponent<MaterialManager>().spritesDefault;
		pool.sprtLeft = Sprite("SlimeLeft", 100, 32);
		pool.sprtCenter = Sprite("SlimeCenter", 100, 32);
		pool.sprtRight = Sprite("SlimeRight", 100, 32);
		pool.sprtLeftPool = new RecyclablePrefab { count = 8 };
		pool.sprtRightPool = new RecyclablePrefab { count = 8 };
		pool.sprtCenterPool = new RecyclablePrefab { count = 40 };
		var slime = go.AddComponent<SlimeManager>();
		var line = Prefab("Slime", typeof(TiledLine), typeof(Recyclable), typeof(RecycleLineBelowFrustum), typeof(RecycleOnCleanup));
		slime.slimeLeft = Pool(line, go.transform, 4);
		slime.slimeRight = Pool(line, go.transform, 4);
		slime.zoneWallDataManager = walls;
		return slime;
	}

	// A vine of bones along one wall; it flashes white when hit and shows the jelly texture while slowed.
	static GrowBonesPlant GrowPlant(string name, bool isLeft, ZoneWallDataManager walls)
	{
		var go = Obj(name);
		var bones = go.AddComponent<BoneLine>();
		bones.nBones = 30;
		bones.boneLength = 0.5f;
		var mesh = Obj("PlantMesh", go.transform, typeof(MeshFilter)).AddComponent<MeshRenderer>();
		mesh.sharedMaterial = new Material(Shader.Find("Sprites/Default")) { mainTexture = Tex(name) };
		Obj("GrowSound", go.transform).AddComponent<AudioSource>().clip = Clip("PlantGrowing");
		go.AddComponent<FlashableMesh>().renderers = new Renderer[] { mesh };
		go.AddComponent<Flash>();
		var plant = go.AddComponent<GrowBonesPlant>();
		plant.isLeft = isLeft;
		plant.zoneWallDataManager = walls;
		plant.texJellyPlant = Tex("JellyPlant");
		plant.sneakDistance = new Vector2(10f, 12f);
		return plant;
	}

	// The player's best height and the next friend's, as labels at the screen height of that record.
	static void HeightMarkers()
	{
		var records = Obj("HeightRecords", uiRoot).AddComponent<HeightRecordManager>();
		records.hrPlayer = HeightMarker("HrPlayer", records.transform);
		records.hrFriends = HeightMarker("HrFriends", records.transform);
	}

	static HeightRecord HeightMarker(string name, Transform parent)
	{
		var go = Obj(name, parent);
		var record = go.AddComponent<HeightRecord>();
		record.lblName = Label(go.transform, "LblName");
		record.lblHeight = Label(go.transform, "LblHeight");
		record.uiTexture = Obj("Picture", go.transform).AddComponent<UITexture>();
		record.tDottedLine = Obj("DottedLine" + name.Substring(2), null, typeof(SpriteRenderer)).transform;
		return record;
	}
}
