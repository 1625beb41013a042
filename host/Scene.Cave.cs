/*
 * Cave sets the static zone first, because WallSide and Hazards take no zone argument and write
 * its wall managers and tracks through it. It then wires each part to pools of a given size: the
 * zone's tracks, the wall and collider managers, and the separate rock, plant, spiker and deco
 * pools. Level data is built in code as ScriptableObject instances. Zone gives a blank zone split
 * into two wall sections, MenuZone and GameZone fill in surfaces, hazards and pickups, and Wall
 * with Formula assembles each side's distance formula.
 */
using System;
using UnityEngine;

// The cave: Zone with its wall managers, wall colliders, surface strips and fill tracks (hazards, rocks,
// plants, wind blowers, pickups), the deco pool, the zone manager and the wall queries; the game data is a
// menu level and a game level of a few zones, each wall a small WallFormula tree.
public static partial class Scene
{
	/// <summary>
	/// Static so that WallSide and Hazards can reach it; Cave assigns it before calling either.
	/// </summary>
	public static Zone zone;
	public static ZoneWallDataManager zoneWallData;

	static partial void Cave()
	{
		Obj("WallSettings", managers, typeof(WallSettings));
		Obj("WallEdgeNoiseBaker", managers, typeof(WallEdgeNoiseBaker));
		zoneWallData = Obj("ZoneWallDataManager", managers).AddComponent<ZoneWallDataManager>();

		var cave = Obj("Cave").transform;
		zone = Obj("Zone", cave).AddComponent<Zone>();
		zone.wallManagerLeft = WallSide("WallManagerLeft", 1f);
		zone.wallManagerRight = WallSide("WallManagerRight", -1f);

		var colliders = Obj("WallColliderManager", zone.transform).AddComponent<WallColliderManager>();
		// Forty pooled wall colliders go under their manager; CollisionLayer notes they sit on
		// layer 10, the layer that the 1 << 10 masks below and the host's raycasts select.
		colliders.wallColliders = Pool(Prefab("WallCollider", typeof(PolygonCollider2D), typeof(WallCollider), typeof(Recyclable),
			typeof(RecycleWallColliderBelowFrustum), typeof(RecycleOnCleanup)), colliders.transform, 40);
		// There is one material per WallType except None, each named after its type: Ice has zero
		// friction, Bounce a bounciness of 1 with friction 0.4, and Rock and Mud friction 1.
		colliders.pmRock = new PhysicsMaterial2D { name = "Rock", friction = 1f };
		colliders.pmMud = new PhysicsMaterial2D { name = "Mud", friction = 1f };
		colliders.pmIce = new PhysicsMaterial2D { name = "Ice", friction = 0f };
		colliders.pmBounce = new PhysicsMaterial2D { name = "Bounce", friction = 0.4f, bounciness = 1f };
		zone.wallColliderManager = colliders;

		// The one TiledLine prefab backs all four line pools below, at six instances each.
		var line = Prefab("TiledLine", typeof(TiledLine), typeof(Recyclable), typeof(RecycleLineBelowFrustum), typeof(RecycleOnCleanup));
		zone.wallSurfaceTrack = new FillTrackWallSurface
		{
			tiledRockPool = TiledPool(cave, "Rock"),
			tiledIcePool = TiledPool(cave, "Ice"),
			tiledMudPool = TiledPool(cave, "Mud"),
			tiledBouncePool = TiledPool(cave, "Bounce"),
			recyclablePrefabRock = Pool(line, null, 6),
			recyclablePrefabIce = Pool(line, null, 6),
			recyclablePrefabMud = Pool(line, null, 6),
			recyclablePrefabBounce = Pool(line, null, 6),
		};

		// Hazards assigns the zone's hazard and pickup tracks and calls Materials, so zone must be
		// set and MaterialManager must already be under managers.
		Hazards(cave);

		var decoPool = Obj("DecoPool", cave).AddComponent<DecoPool>();
		decoPool.recyclablePrefabsList.startShuffled = true;
		// There are three kinds at eight each. GetNextFree takes the kinds in turn and skips a
		// kind with none free, so consecutive decos come from different kinds.
		decoPool.recyclablePrefabsList.recyclablePrefabs = new[] { Deco("DecoStone"), Deco("DecoRoot"), Deco("DecoCrystal") };

		var zoneManager = Obj("ZoneManager", cave).AddComponent<ZoneManager>();
		zoneManager.zone = zone;
		// ZoneManager reads levelData.zones on every zone request, so one of the two levels below
		// has to be assigned to it before the first request.
		Scene.zoneManager = zoneManager;
		levelDataMenu = new LevelData { zones = new[] { MenuZone() } };
		// The zones are 40, 40 and 60 high and narrow from half-width 3.5 to 2.5. ZoneManager
		// clamps its index to the last zone, so the fourth and fifth requests both get the 60-high
		// mud zone.
		levelDataGame = new LevelData { zones = new[] { GameZone(40, 3.5f, WallType.Rock), GameZone(40, 3f, WallType.Rock), GameZone(60, 2.5f, WallType.Mud) } };
	}

	// The right side is the left one mirrored: Zone negates its edge x.
	static WallManager WallSide(string name, float scaleX)
	{
		var manager = Obj(name, zone.transform).AddComponent<WallManager>();
		manager.transform.localScale = new Vector3(scaleX, 1f, 1f);
		manager.walls = Pool(Prefab("Wall", typeof(Recyclable), typeof(Wall), typeof(RecycleRendererBelowFrustum)), manager.transform, 12);
		return manager;
	}

	// Left cap, centre and right cap sprites; the child SpriteRenderer is the source TiledLinePool copies.
	static TiledLinePool TiledPool(Transform parent, string type)
	{
		var pool = Obj("Tiled" + type + "Pool", parent).AddComponent<TiledLinePool>();
		var source = Obj("Source", pool.transform).AddComponent<SpriteRenderer>();
		source.sharedMaterial = Materials().spritesDefault;
		// Sprites are named after the type, such as RockLeft, RockCenter and RockRight for the
		// rock pool; all three get the same 100 and 32.
		pool.sprtLeft = Sprite(type + "Left", 100, 32);
		pool.sprtCenter = Sprite(type + "Center", 100, 32);
		pool.sprtRight = Sprite(type + "Right", 100, 32);
		// Six of each cap against sixty centre pieces gives ten centre pieces for each pair of
		// caps; only the count is set on these pools here.
		pool.sprtLeftPool = new RecyclablePrefab { count = 6 };
		pool.sprtRightPool = new RecyclablePrefab { count = 6 };
		pool.sprtCenterPool = new RecyclablePrefab { count = 60 };
		return pool;
	}

	// The scene's MaterialManager (its singleton lookup finds only awake objects, so not while the scene loads).
	static MaterialManager Materials()
	{
		// FindChild gives null when MaterialManager is missing, and GetComponent on null then
		// throws, so that child must exist before Cave runs.
		return managers.FindChild("MaterialManager").GetComponent<MaterialManager>();
	}

	static RecyclablePrefab Deco(string name)
	{
		// The sprite is looked up by the deco's own name, such as DecoStone.
		var deco = Prefab(name, typeof(SpriteRenderer), typeof(Recyclable), typeof(RecycleBelowFrustum), typeof(RecycleOnCleanup));
		deco.GetComponent<SpriteRenderer>().sprite = Sprite(name);
		return Pool(deco, null, 8);
	}

	// The menu backdrop: one calm zone, repeated.
	static ZoneData MenuZone()
	{
		// Both sides start 4 from the centre, with frequencies 0.04 and 0.03. The left side gets
		// an ice strip starting at 10, the right side a mud strip starting at 24, each 6 long.
		var data = Zone(40, Wall(4f, 0.04f, WallType.Rock), Wall(4f, 0.03f, WallType.Rock));
		data.wallSurfaceProcessor.leftLines = new[] { Surface(10f, 6f, WallType.Ice) };
		data.wallSurfaceProcessor.rightLines = new[] { Surface(24f, 6f, WallType.Mud) };
		return data;
	}

	static ZoneData GameZone(int height, float halfWidth, WallType baseType)
	{
		// The right side starts 0.5 further out, at 4 when halfWidth is 3.5. It uses frequency
		// 0.08 against the left's 0.05, and both sides keep the zone's base type.
		var data = Zone(height, Wall(halfWidth, 0.05f, baseType), Wall(halfWidth + 0.5f, 0.08f, baseType));
		// The mud strip starts at height - 14, so it follows the zone's top: at 26 in a 40-high
		// zone and at 46 in the 60-high one.
		data.wallSurfaceProcessor.leftLines = new[] { Surface(4f, 5f, WallType.Ice), Surface(height - 14f, 6f, WallType.Mud) };
		data.wallSurfaceProcessor.rightLines = new[] { Surface(10f, 6f, WallType.Bounce) };
		// Every placement height, from 8 for the first rock to 32 for the plant, lies below 40,
		// the lowest zone height used.
		data.rockProcessor.items = new[] { Place(8f, WallAnchor.Left, 1f), Place(24f, WallAnchor.Right, 1f) };
		data.spikesProcessor.items = new[] { Place(12f, WallAnchor.Right, 0.8f) };
		// The wind blower is built directly rather than through Place, and orientAlongWall is set
		// by hand to match what Place gives a wall anchor.
		data.windBlowerProcessor.items = new[] { new PositionPlaceInputWindBlower { heigth = 18f, wallAnchor = WallAnchor.Left, orientAlongWall = true, maxProbability = 1f, isPushing = true } };
		data.spitterProcessor.items = new[] { Place(20f, WallAnchor.Right, 0.5f) };
		// Only the mine and the spiker pass a height range, (40, 100) and (60, 120); the other
		// items keep (0, 0).
		data.mineProcessor.items = new[] { Place(16f, WallAnchor.Center, 1f, new Vector2(40f, 100f)) };
		data.spikerProcessor.items = new[] { Place(28f, WallAnchor.Left, 1f, new Vector2(60f, 120f)) };
		data.obstaclePlantProcessor.items = new[] { Place(32f, WallAnchor.Right, 0.6f) };
		// There are two pickup sets, each 10 high: a row whose anchor is None, and a manual set
		// with one GummyTwo in the centre at height 5.
		var row = ScriptableObject.CreateInstance<PickupSetRow>();
		row.height = 10;
		row.wallAnchor = WallAnchor.None;
		var manual = ScriptableObject.CreateInstance<PickupSetManual>();
		manual.height = 10;
		manual.items = new[] { new PositionPlaceInputPickup { heigth = 5f, wallAnchor = WallAnchor.Center, maxProbability = 1f, pickupType = PickupType.GummyTwo } };
		data.pickupSets = new PickupSet[] { row, manual };
		return data;
	}

	// A zone of two wall sides on each side; no hazards and no pickups until a caller adds them.
	static ZoneData Zone(int height, WallData left, WallData right)
	{
		var data = ScriptableObject.CreateInstance<ZoneData>();
		data.height = height;
		// The integer halves always add back to height: 40 splits into 20 and 20, and an odd 41
		// into 20 and 21. Both sections share the same two WallData instances.
		var side = new WallDataSides { wallDataLeft = left, wallDataRight = right, height = height / 2 };
		var side2 = new WallDataSides { wallDataLeft = left, wallDataRight = right, height = height - height / 2 };
		data.wallDataSides = new[] { side, side2 };
		// The surface processor and each hazard processor start with empty lists, not null, and
		// pickupSets is empty too. MenuZone and GameZone replace the arrays they need.
		data.wallSurfaceProcessor = new FpWallSurface { leftLines = new WallLineInput[0], rightLines = new WallLineInput[0] };
		data.windBlowerProcessor = new FpWallAlignWindBlower { items = new PositionPlaceInputWindBlower[0] };
		data.spikesProcessor = new FpWallAlign { items = new PositionPlaceInput[0] };
		data.spitterProcessor = new FpWallAlign { items = new PositionPlaceInput[0] };
		data.spikerProcessor = new FpWallAlign { items = new PositionPlaceInput[0] };
		data.mineProcessor = new FpWallAlign { items = new PositionPlaceInput[0] };
		data.rockProcessor = new FpWallAlign { items = new PositionPlaceInput[0] };
		data.obstaclePlantProcessor = new FpWallAlign { items = new PositionPlaceInput[0] };
		data.pickupSets = new PickupSet[0];
		data.pickupProcessor = new FpWallAlignPickups();
		return data;
	}

	// Distance from the centre: halfWidth plus a sine bulge of up to 1.5 units.
	public static WallData Wall(float halfWidth, float frequency, WallType baseType)
	{
		var data = ScriptableObject.CreateInstance<WallData>();
		data.baseWallType = baseType;
		// The tree is Add(Const halfWidth, Product(Const 1.5, Sin(Const frequency))), so the
		// frequency is itself a formula node. For MenuZone's left side that reads 4 plus 1.5 times
		// the sine term at frequency 0.04.
		data.wallFormula = Formula<WallFormulaAdd>(f => f.wallFormulas = new WallFormula[]
		{
			Formula<WallFormulaConst>(c => c.value = halfWidth),
			Formula<WallFormulaProduct>(p => p.wallFormulas = new WallFormula[]
			{
				Formula<WallFormulaConst>(c => c.value = 1.5f),
				Formula<WallFormulaSin>(s => s.frequency = Formula<WallFormulaConst>(c => c.value = frequency)),
			}),
		});
		data.generatedSpriteData = ScriptableObject.CreateInstance<GeneratedSpriteData>();
		// The texture name comes from the enum name, giving WallRock or WallMud.
		data.generatedSpriteData.texture = Tex("Wall" + baseType);
		return data;
	}

	static T Formula<T>(Action<T> set) where T : WallFormula
	{
		// set runs right after creation, so a Formula call nested inside it creates the parent
		// before its children are made and assigned.
		var formula = ScriptableObject.CreateInstance<T>();
		set(formula);
		return formula;
	}

	// On the wall (its normal turning the object) or centred between the walls, by probability rising with height.
	static PositionPlaceInput Place(float height, WallAnchor anchor, float probability, Vector2 probabilityHeightRange = default(Vector2))
	{
		// Any anchor except Center orients along the wall, None included; when no range is given
		// it stays (0, 0).
		return new PositionPlaceInput { heigth = height, wallAnchor = anchor, orientAlongWall = anchor != WallAnchor.Center, maxProbability = probability, probabilityHeightRange = probabilityHeightRange };
	}

	static WallLineInput Surface(float start, float length, WallType type)
	{
		return new WallLineInput { startHeight = start, length = length, wallType = type };
	}

	// The fill tracks' prefabs, and the pools the rock and plant pickers and the spiker nests draw from.
	static void Hazards(Transform cave)
	{
		var spike = Hazard("Spike", KillType.Spike, typeof(Spike));
		// The visible spike is a child with its own trigger box, Trigger2DEvents and Animator,
		// next to an fx_rocks particle system.
		var sprt = Obj("SprtSpike", spike.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Trigger2DEvents), typeof(Animator));
		sprt.GetComponent<BoxCollider2D>().isTrigger = true;
		Obj("fx_rocks", spike.transform, typeof(ParticleSystem));
		var spikeScript = spike.GetComponent<Spike>();
		spikeScript.sprtSpike = sprt.GetComponent<SpriteRenderer>();
		spikeScript.acDigging = Clip("Digging");
		spikeScript.acInOut = Clip("SpikeInOut");
		zone.spikesTrack = Track(spike, 10);

		var spitter = Hazard("Spitter", KillType.Spitter, typeof(Spitter), typeof(Animation), typeof(CircleCollider2D));
		spitter.GetComponent<CircleCollider2D>().isTrigger = true;
		spitter.GetComponent<Spitter>().acSpit = Clip("Spit");
		// its looping default clip spits (the Spit event) once a loop
		var spit = new AnimationClip("Spit", 3f) { wrapMode = WrapMode.Loop };
		// With a 3-second loop and the event at 2 s, the first spit comes 2 s after the clip
		// starts and one follows every 3 s.
		spit.AddEvent(new AnimationEvent { time = 2f, functionName = "Spit" });
		spitter.GetComponent<Animation>().AddClip(spit, "Spit");
		spitter.GetComponent<Animation>().clip = spit;
		spitter.GetComponent<Animation>().playAutomatically = true;
		zone.spitterTrack = Track(spitter, 10);

		// The nests go into the zone's track, while the spikers themselves come from
		// SpikerManager's own pool of ten.
		zone.spikerTrack = Track(Prefab("SpikerNest", typeof(SpikerNest), typeof(Recyclable), typeof(RecycleBelowFrustum), typeof(RecycleOnCleanup)), 10);
		var spiker = Hazard("Spiker", KillType.Spiker, typeof(Rigidbody2D), typeof(Spiker));
		// The body is kinematic, so forces do not move it; 1 << 10 selects only the Wall layer.
		spiker.GetComponent<Rigidbody2D>().isKinematic = true;
		spiker.GetComponent<Spiker>().layerMask = 1 << 10;
		spiker.GetComponent<Spiker>().acJump = Clip("SpikerJump");
		var model = Obj("SpikerModel", spiker.transform).AddComponent<Animation>();
		foreach (var clip in new[] { "exit_unity", "Jump_unity", "Fly_unity", "Land_unity", "die_unity" })
			model.AddClip(new AnimationClip(clip, 0.5f), clip);
		Obj("Trigger", spiker.transform, typeof(CircleCollider2D), typeof(Trigger2DEvents)).GetComponent<CircleCollider2D>().isTrigger = true;
		Obj("SpikerManager", cave).AddComponent<SpikerManager>().rcSpikers = Pool(spiker, null, 10);

		var mine = Hazard("Mine", KillType.Mine, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Mine));
		mine.GetComponent<Rigidbody2D>().isKinematic = true;
		mine.GetComponent<CircleCollider2D>().isTrigger = true;
		mine.GetComponent<Mine>().acMineSteam = Clip("MineSteam");
		mine.GetComponent<Mine>().psSteam = Obj("psSteam", mine.transform).AddComponent<ParticleSystem>();
		zone.mineTrack = Track(mine, 10);

		// contacts with the child collider reach RockDestroy through the rock's kinematic body
		var rock = Prefab("Rock", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(RockDestroy), typeof(Recyclable));
		rock.GetComponent<Rigidbody2D>().isKinematic = true;
		var rockCollider = Obj("Collider", rock.transform, typeof(BoxCollider2D));
		rockCollider.tag = "Rock";
		// Being on the Wall layer means the host's 1 << 10 raycasts, and masks like the spiker's
		// and wind blower's, meet rocks as well as walls.
		rockCollider.layer = (int)CollisionLayer.Wall;
		Obj("RockPool", cave).AddComponent<RockPool>().rockPrefabs = new[] { Pool(rock, null, 15) };
		zone.rockTrack = Track(Prefab("RockPicker", typeof(Recyclable), typeof(RockPicker), typeof(RecycleBelowFrustum), typeof(RecycleOnCleanup)), 15);

		// the trigger on the root, where its messages reach ObstaclePlant
		var plant = Hazard("ObstaclePlant", KillType.ObstaclePlant, typeof(BoxCollider2D), typeof(ObstaclePlant));
		plant.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.5f);
		plant.GetComponent<BoxCollider2D>().isTrigger = true;
		Obj("Sprite", plant.transform, typeof(SpriteRenderer));
		// Twenty plants go in ObstaclePlantPool, apart from the ten PlantPickers in the zone's
		// track.
		Obj("ObstaclePlantPool", cave).AddComponent<ObstaclePlantPool>().prefabs = new[] { Pool(plant, null, 20) };
		zone.obstaclePlantTrack = Track(Prefab("PlantPicker", typeof(Recyclable), typeof(PlantPicker), typeof(RecycleBelowFrustum), typeof(RecycleOnCleanup)), 10);

		var blower = Hazard("WindBlower", KillType.WindBlower, typeof(BoxCollider2D), typeof(WindBlower));
		blower.GetComponent<BoxCollider2D>().isTrigger = true;
		blower.GetComponent<WindBlower>().windHitMask = 1 << 10;
		// isReverse is true for fx_turbulencesAttract and fx_turbulencesPush, and false for
		// fx_attract and fx_push.
		foreach (var fx in new[] { "fx_attract", "fx_turbulencesAttract", "fx_push", "fx_turbulencesPush" })
			Obj(fx, blower.transform, typeof(ParticleSystem)).AddComponent<WindDistance>().isReverse = fx.Contains("turbulences");
		// This second trigger, 6 by 2 and carrying Trigger2DEvents, sits on a child, apart from
		// the root's trigger box.
		var wind = Obj("windTrigger", blower.transform, typeof(BoxCollider2D), typeof(Trigger2DEvents));
		wind.GetComponent<BoxCollider2D>().isTrigger = true;
		wind.GetComponent<BoxCollider2D>().size = new Vector2(6f, 2f);
		zone.windBlowerTrack = Track(blower, 6);

		var pickup = Prefab("Pickup", typeof(CircleCollider2D), typeof(Recyclable), typeof(RecycleBelowFrustum), typeof(RecycleOnCleanup),
			typeof(PickupMove), typeof(PickupBlink), typeof(RecursiveSpriteColor), typeof(PickupModel), typeof(Pickup));
		pickup.GetComponent<CircleCollider2D>().isTrigger = true;
		Obj("SprtPickup", pickup.transform, typeof(SpriteRenderer));
		Obj("FriendRenderer", pickup.transform).AddComponent<MeshRenderer>().sharedMaterial = Materials().spritesDefault;
		Obj("sprtEye", pickup.transform, typeof(SpriteRenderer));
		var pickupModel = pickup.GetComponent<PickupModel>();
		// Reflection fills every public field of PickupModel whose type is exactly Sprite with the
		// sprite named after that field.
		foreach (var f in typeof(PickupModel).GetFields())
			if (f.FieldType == typeof(Sprite))
				f.SetValue(pickupModel, Sprite(f.Name));
		var move = pickup.GetComponent<PickupMove>();
		move.hRange = new Vector2(-0.1f, 0.1f);
		move.vRange = new Vector2(-0.1f, 0.1f);
		move.durationRange = new Vector2(1f, 2f);
		pickup.GetComponent<PickupBlink>().eyeIntervalRange = new Vector2(2f, 5f);
		zone.pickupsTrack = new FillTrackPickups { recyclablePrefabPickupJelly = Pool(pickup, null, 40) };
	}

	// A hazard as its prefab holds it: it flashes white when hit, and goes back to its pool below the camera or on cleanup.
	static GameObject Hazard(string name, KillType killType, params Type[] components)
	{
		// Each hazard prefab gets these seven components first, then the caller's extra components
		// in the order given.
		var go = Prefab(name, typeof(SpriteRenderer), typeof(Recyclable), typeof(RecycleBelowFrustum), typeof(RecycleOnCleanup),
			typeof(Destroyable), typeof(FlashableSprite), typeof(Flash));
		go.GetComponent<Destroyable>().killType = killType;
		go.GetComponent<FlashableSprite>().renderers = new SpriteRenderer[0];
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	static FillTrack Track(GameObject prefab, int count)
	{
		return new FillTrack { recyclablePrefab = Pool(prefab, null, count) };
	}
}
