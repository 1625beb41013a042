/*
 * Runs pickups, the powerup launcher, jelly walls, the shield, hazards and rocks inside a run,
 * placing objects through the same pools and tracks the game uses and then sending them trigger
 * and collision messages. The constructor rebuilds the world and records every game-over, item-hit
 * and score event in three lists, which tests assert on in order. The helpers wrap each action in
 * EngineLoop.Run so it runs inside a frame. Land and Jump stage the player resting on a surface
 * and leaving it, which the jelly wall and rock launch tests need first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Pickups, the powerup launcher, jelly walls, the shield, hazards and rocks (J23-J28) in a run started from the
// main menu; contacts are delivered to the objects as the engine sends them.
public class ItemsTests
{
	/// <summary>
	/// Per-test logs filled by the handlers the constructor attaches. They start empty in each test
	/// because xUnit creates a new instance per test.
	/// </summary>
	readonly List<KillType> _kills = new List<KillType>();
	readonly List<KillType> _hits = new List<KillType>();
	readonly List<string> _scores = new List<string>();

	public ItemsTests()
	{
		World.Fresh();
		Scene.Build();
		EventManager.onGameOver += _kills.Add;
		EventManager.onItemHit += (kill, value) => _hits.Add(kill);
		// Scores are kept as "amount type" text, e.g. "10 ShieldKill", so tests can match them as
		// strings.
		EventManager.onAddScore += (amount, combo, type) => _scores.Add(amount + " " + type);
	}

	static void StartRun()
	{
		World.StartRunToLaunch();
	}

	static Collider2D Jelly()
	{
		// Uses the collider of reference point 1 of the single JellySprite as the part of the
		// jelly that touches items.
		return Object.FindObjectOfType<JellySprite>().ReferencePoints[1].Collider;
	}

	static Collider2D MainCollider()
	{
		return Scene.player.FindChild("MainCollider").GetComponent<Collider2D>();
	}

	static Collider2D ShieldTrigger()
	{
		return Scene.player.FindChild("PowerupShield/ShieldTrigger").GetComponent<Collider2D>();
	}

	// One of the kill triggers the left grow plant makes along its tip.
	static Collider2D Plant()
	{
		// Only the first trigger of the first plant is used, and tests expect
		// KillType.GrowPlantLeft for its hits.
		return Scene.growPlants[0].GetComponentsInChildren<GrowPlantTrigger>()[0].collider2D;
	}

	static void Enter(Component target, Collider2D other)
	{
		Enter(target.gameObject, other);
	}

	static void Enter(GameObject target, Collider2D other)
	{
		// SendMessage calls the named method on every script of the object, so each handler on the
		// target reacts as if the engine had reported the contact.
		EngineLoop.Run(() => target.SendMessage("OnTriggerEnter2D", other));
	}

	static void Collide(Component target, Collider2D other, Collider2D own, Vector2 point, Vector2 normal)
	{
		// Builds a Collision2D from the other collider, the receiving collider, one contact point
		// and its normal, and delivers it as OnCollisionEnter2D.
		EngineLoop.Run(() => target.SendMessage("OnCollisionEnter2D", new Collision2D(other, own, point, normal)));
	}

	// The flying jelly sticks to a rock surface: the contact as the jelly's collider receives it.
	static void Land(Collider2D wall, Vector2 point)
	{
		// Waits half a second, then puts the player 0.5 to the right of the point, moving left at
		// 1 unit per second. A contact with a rightward normal therefore reads as touching a
		// surface on the player's left. Three frames run afterwards.
		EngineLoop.RunSeconds(0.5f);
		EngineLoop.Run(() =>
		{
			Scene.player.position = point + new Vector2(0.5f, 0f);
			Scene.player.rigidbody2D.velocity = new Vector2(-1f, 0f);
		});
		Collide(MainCollider(), wall, MainCollider(), point, Vector2.right);
		EngineLoop.RunFrames(3);
	}

	static void Jump()
	{
		// Fires the launch event with the unit direction (0.6, 0.8), up and to the right, then
		// runs two frames so the jump takes effect.
		EngineLoop.Run(() => PlayerJellyPull.FireLaunchCharacter(new Vector2(0.6f, 0.8f)));
		EngineLoop.RunFrames(2);
	}

	static void Pickup(UpgradeType type)
	{
		// Grants the powerup at the player's position. false is passed for the super flag, which
		// is the third value the pickup handlers receive.
		EngineLoop.Run(() => EventManager.FirePowerupPickup(Scene.player.position, type, false));
	}

	// Handed out by the fill track's pool and placed as the track places it.
	static GameObject Place(FillTrack track, Vector2 position, float angle = 0f)
	{
		GameObject go = null;
		EngineLoop.Run(() =>
		{
			// Takes an object from the track's pool and activates it before PlaceDataSimple sets
			// its position and angle.
			go = track.recyclablePrefab.GetNextFree();
			go.SetActive(true);
			new PlaceDataSimple { position = position, angle = angle }.Place(go);
		});
		return go;
	}

	static PickupModel PlacePickup(PickupType type, Vector2 position)
	{
		// Places the pickup through the pickups track, runs a frame, then finds the model by exact
		// position. A second pickup at the same spot would make Single throw.
		EngineLoop.Run(() => Scene.zone.pickupsTrack.PlacePickupManually(type, position));
		EngineLoop.RunFrame();
		return Object.FindObjectsOfType<PickupModel>().Single(p => p.transform.position == (Vector3)position);
	}

	static IEnumerable<GameObject> ActiveFx(string name)
	{
		// Matches effects by name prefix. FindObjectsOfType returns only active objects, so
		// deactivated effects are not counted.
		return Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name.StartsWith(name)).Select(p => p.gameObject);
	}

	// A rock wall collider of the cave on the left.
	static Collider2D LeftRockWall(float y = 12f)
	{
		// Returns the first rock-tagged left wall whose y range holds y. For the default 12 it
		// needs yMin <= 12 <= yMax, and First throws if no wall covers it.
		return Object.FindObjectsOfType<WallCollider>().First(w => w.isLeft && w.CompareTag("Rock") && w.yMin <= y && y <= w.yMax).collider2D;
	}

	// J23
	[Fact]
	public void TheJellyCollectsGummyAndXpPickups()
	{
		StartRun();
		var jellies = new List<int>();
		EventManager.onJellyPickup += (n, pos) => jellies.Add(n);
		int gummy = SaveManager.inst.gummy;
		var five = PlacePickup(PickupType.GummyFive, new Vector2(0f, 4f));
		var xp = PlacePickup(PickupType.XpB, new Vector2(1f, 4f));

		// Both pickups are touched, but only the gummy raises the jelly pickup event, with its
		// count of 5.
		Enter(five, Jelly());
		Enter(xp, Jelly());
		Assert.Equal(new[] { 5 }, jellies);
		// At 0.3 s the gummy's layer is checked. By one second both pickups are gone and counted:
		// gummy rises by 5 and XpB gives 2 XP.
		EngineLoop.RunSeconds(0.3f);
		Assert.Equal(8, five.gameObject.layer);
		EngineLoop.RunSeconds(0.7f);
		Assert.Equal(gummy + 5, SaveManager.inst.gummy);
		Assert.Equal(2, SessionData.inst.xpCollected);
		Assert.False(five.gameObject.activeSelf);
		Assert.False(xp.gameObject.activeSelf);

		// offline there is no friend to show: a friend pickup is a gummy
		Assert.Equal(PickupType.GummyOne, PlacePickup(PickupType.Friend, new Vector2(0f, 5f)).pickupType);
	}

	[Fact]
	public void TheMagnetsTriggerGrowsWithItsLevelAndDrawsPickupsToThePlayer()
	{
		// Magnet level 1 gives a trigger radius of 3. The pickup at offset (2, 2) is about 2.83
		// away, so it lies inside the trigger.
		SaveManager.inst.SetUnlockedLevel(UpgradeType.Magnet, 1);
		StartRun();
		Pickup(UpgradeType.Magnet);
		var magnet = Scene.player.FindChild("PowerupMagnet/MagnetTrigger").GetComponent<CircleCollider2D>();
		Assert.Equal(3f, magnet.radius);
		var pickup = PlacePickup(PickupType.GummyOne, (Vector2)Scene.player.position + new Vector2(2f, 2f));

		Enter(pickup, magnet);
		EngineLoop.RunSeconds(0.5f);
		// Half a second of pull brings the pickup within 0.5 of the player. Touching it then
		// leaves exactly 1 gummy saved.
		Assert.True(Vector3.Distance(pickup.transform.position, Scene.player.position) < 0.5f);
		Enter(pickup, Jelly());
		EngineLoop.RunSeconds(1f);
		Assert.Equal(1, SaveManager.inst.gummy);
	}

	[Fact]
	public void AFriendPickupGiftsThatFriendAtTheRunsEnd()
	{
		// Stores Bob's user record with his Facebook id, best height and highscore, then logs out,
		// so the run's test user is Ann with Bob as her friend.
		var bob = Parse.ParseFacebookUtils.LogInAsync("11", "token", System.DateTime.UtcNow.AddDays(1)).Result;
		bob["facebookId"] = "11";
		bob["bestHeight"] = 40;
		bob["highscore"] = 100;
		bob.SaveAsync().Wait();
		Parse.ParseUser.LogOut();
		FB.SetTestUser("10", "Ann", ("11", "Bob"));
		SaveManager.inst.SetUnlockedLevel(UpgradeType.Friends, 0);
		StartRun();
		// With a friend known, the Friend pickup keeps its type, carries Bob's profile and shows
		// the friend renderer.
		var friend = PlacePickup(PickupType.Friend, new Vector2(1f, 4f));
		Assert.Equal("11", friend.profileData.facebookId);
		Assert.True(friend.friendRenderer.gameObject.activeSelf);

		Enter(friend, Jelly());
		// Two seconds after game over, one GummyGift with amount 1 addressed to "11" is stored.
		EngineLoop.Run(() => EventManager.FireGameOver(KillType.Spike));
		EngineLoop.RunSeconds(2f);
		var gift = Parse.ParseObject.GetQuery("GummyGift").WhereEqualTo("to", "11").FindAsync().Result.Single();
		Assert.Equal(1, gift.Get<int>("amount"));
	}

	// J24
	[Fact]
	public void TheLauncherOpensAHatchInTheLeftWallAndThrowsAPowerupTheJellyCollects()
	{
		// chanceBase is 1 here and in NoHatchBeforeTheFirstLevel. Only the player level, set to 1
		// here, separates a hatch appearing from none.
		EngineLoop.Run(() => SaveManager.inst.playerLevel = 1);
		Scene.powerupLauncher.chanceBase = 1;
		StartRun();
		var launcher = Scene.powerupLauncher;

		// the cave built past 25 m placed the hatch there; the view's top passing it opens it
		Scene.mainCamera.GetComponent<SmoothFollowCamera>().followTarget.position = new Vector3(0f, 20f, -10f);
		// Waits until the powerup is active. The launcher then sits at the left wall's x for y =
		// 25.
		World.Until(() => launcher.powerup.gameObject.activeSelf);
		Assert.True(launcher.visual.activeSelf);
		Assert.Equal(new Vector3(Scene.zoneWallData.GetXLeft(25f), 25f, 0f), launcher.transform.position);
		// After 1.3 s the hatch-open state has played, and the powerup is dynamic, moving right
		// faster than 7 and showing the shield icon.
		EngineLoop.RunSeconds(1.3f);
		Assert.Contains("Anim_shortCut_HatchOpen", launcher.animatorHatch.playedStates);
		var body = launcher.powerup.rigidbody2D;
		Assert.False(body.isKinematic);
		Assert.True(body.velocity.x > 7f);
		Assert.Same(UpgradeManager.inst.GetUpgradeIcon(UpgradeType.Shield), launcher.powerup.transform.FindChild("Icon").GetComponent<SpriteRenderer>().sprite);

		var picked = new List<UpgradeType>();
		EventManager.onPowerupPickup += (pos, type, super) => picked.Add(type);
		// Touching the powerup with the jelly fires exactly one Shield pickup, hides the item and
		// activates the shield.
		Enter(launcher.powerup, Jelly());
		Assert.Equal(new[] { UpgradeType.Shield }, picked);
		Assert.False(launcher.powerup.gameObject.activeSelf);
		Assert.True(Player.inst.IsPowerupActive(UpgradeType.Shield));
	}

	[Fact]
	public void ThePowerupStopsAtAWallAndAPlantHittingItTakesIt()
	{
		EngineLoop.Run(() => SaveManager.inst.playerLevel = 3);
		StartRun();
		var powerup = Scene.powerupLauncher.powerup;
		EngineLoop.Run(() => powerup.gameObject.SetActive(true));
		EngineLoop.Run(() => powerup.Launch(Vector2.right * 8f));
		// Touching the left rock wall makes the flying powerup kinematic. At level 3 its type's
		// enum value is asserted to be odd.
		Enter(powerup, LeftRockWall());
		Assert.True(powerup.rigidbody2D.isKinematic);
		Assert.Equal(1, (int)powerup.powerupType % 2);

		// A plant reaching the resting powerup records one GrowPlantLeft hit and removes the
		// powerup.
		Enter(powerup, Plant());
		Assert.Equal(new[] { KillType.GrowPlantLeft }, _hits);
		Assert.False(powerup.gameObject.activeSelf);
	}

	[Fact]
	public void NoHatchBeforeTheFirstLevel()
	{
		Scene.powerupLauncher.chanceBase = 1;
		StartRun();
		Scene.mainCamera.GetComponent<SmoothFollowCamera>().followTarget.position = new Vector3(0f, 60f, -10f);
		// Even with the view raised to y 60 for 3 s, nothing appears while the player level keeps
		// its fresh value.
		EngineLoop.RunSeconds(3f);
		Assert.False(Scene.powerupLauncher.visual.activeSelf);
		Assert.False(Scene.powerupLauncher.powerup.gameObject.activeSelf);
	}

	// J25
	[Fact]
	public void AJumpWithTheJellyWallPowerupLeavesAWallThatSlowsAPlantAndScores()
	{
		StartRun();
		Pickup(UpgradeType.JellyWall);
		// The landing point lies on the left wall at y = 12, and no wall exists until the jump.
		var point = new Vector2(Scene.zoneWallData.GetXLeft(12f), 12f);
		Land(LeftRockWall(), point);
		Assert.Empty(Object.FindObjectsOfType<JellyWall>());
		Jump();
		var wall = Object.FindObjectsOfType<JellyWall>().Single();
		// The wall is set 0.1 to the left of the landing point and turned to 270 degrees, checked
		// to two decimals.
		Assert.Equal(point - new Vector2(0.1f, 0f), (Vector2)wall.transform.position);
		Assert.Equal(270f, wall.transform.eulerAngles.z, 2);

		// After 0.6 s a plant hit gives one GrowPlantLeft hit whose value is slowDownTime, plus a
		// 10-point JellyWallHit score.
		EngineLoop.RunSeconds(0.6f);
		float slowed = 0f;
		EventManager.onItemHit += (kill, value) => slowed = value;
		Enter(wall, Plant());
		Assert.Equal(new[] { KillType.GrowPlantLeft }, _hits);
		Assert.Equal(UpgradeManager.inst.slowDownTime, slowed);
		Assert.Contains("10 JellyWallHit", _scores);
		EngineLoop.RunSeconds(0.2f);
		// 0.2 s later the wall is gone and a single plant-explode effect sits at its position.
		Assert.False(wall.gameObject.activeSelf);
		Assert.Equal(wall.transform.position, ActiveFx("fx_plantExplode").Single().transform.position);
	}

	[Fact]
	public void NoJellyWallAfterARockOrWithoutThePowerupAndTheJellyBreaksOne()
	{
		StartRun();
		var point = new Vector2(Scene.zoneWallData.GetXLeft(12f), 12f);
		Land(LeftRockWall(), point);
		// Without the powerup, a jump leaves no wall.
		Jump();
		Assert.Empty(Object.FindObjectsOfType<JellyWall>());

		Pickup(UpgradeType.JellyWall);
		// With the powerup, jumping off the lowest breakable rock also leaves no wall.
		var rock = Object.FindObjectsOfType<RockDestroy>().OrderBy(r => r.transform.position.y).First();
		Land(rock.transform.FindChild("Collider").collider2D, rock.transform.position);
		Jump();
		Assert.Empty(Object.FindObjectsOfType<JellyWall>());

		// A jump from the rock wall again leaves a wall. The jelly touching it breaks it, with no
		// hit recorded and no JellyWallHit score.
		Land(LeftRockWall(), point);
		Jump();
		var wall = Object.FindObjectsOfType<JellyWall>().Single();
		EngineLoop.RunSeconds(0.6f);
		Enter(wall, Jelly());
		EngineLoop.RunSeconds(0.2f);
		Assert.False(wall.gameObject.activeSelf);
		Assert.Empty(_hits);
		Assert.DoesNotContain(_scores, t => t.EndsWith("JellyWallHit"));
	}

	// J26
	[Fact]
	public void AHazardTouchingTheShieldIsDestroyedCostsAHitPointAndScores()
	{
		// At shield level 1, a spitter touching the shield trigger is destroyed with a Shield hit
		// and a 10-point ShieldKill, while the shield stays up.
		SaveManager.inst.SetUnlockedLevel(UpgradeType.Shield, 1);
		StartRun();
		Pickup(UpgradeType.Shield);
		EngineLoop.RunSeconds(0.5f);
		var spitter = Place(Scene.zone.spitterTrack, new Vector2(1f, 6f));
		Enter(spitter, ShieldTrigger());
		Assert.Equal(new[] { KillType.Shield }, _hits);
		Assert.Contains("10 ShieldKill", _scores);
		EngineLoop.RunSeconds(0.2f);
		Assert.False(spitter.activeSelf);
		Assert.Single(ActiveFx("fx_plantExplode"));
		Assert.True(Player.inst.IsPowerupActive(UpgradeType.Shield));

		// the second of two hit points ends it
		Enter(Place(Scene.zone.mineTrack, new Vector2(0f, 6f)), ShieldTrigger());
		Assert.False(Player.inst.IsPowerupActive(UpgradeType.Shield));
		// No game over was recorded at any point.
		Assert.Empty(_kills);
	}

	[Fact]
	public void AShieldedJellyIsNotKilledAndAProjectileOnTheShieldLeavesAGummy()
	{
		SaveManager.inst.SetUnlockedLevel(UpgradeType.Shield, 3);
		StartRun();
		Pickup(UpgradeType.Shield);
		var mine = Place(Scene.zone.mineTrack, new Vector2(0f, 6f));
		// A mine touching the shielded jelly's main collider stays active and kills nobody.
		Enter(mine, MainCollider());
		Assert.True(mine.activeSelf);

		EngineLoop.Run(() => ProjectileManager.inst.Launch(Vector2.left, new Vector2(1f, 5f), 1));
		var projectile = Object.FindObjectOfType<SpitterProjectile>();
		// A projectile hitting the main collider is removed. The same object is launched again and
		// then touches the shield trigger, giving a Shield hit and, a frame later, a pickup at its
		// launch point.
		Collide(projectile, MainCollider(), projectile.collider2D, new Vector2(1f, 5f), Vector2.right);
		Assert.False(projectile.gameObject.activeSelf);
		EngineLoop.Run(() => ProjectileManager.inst.Launch(Vector2.left, new Vector2(1f, 5f), 1));
		Enter(projectile, ShieldTrigger());
		Assert.False(projectile.gameObject.activeSelf);
		Assert.Equal(new[] { KillType.Shield }, _hits);
		EngineLoop.RunFrame();
		Assert.Contains(Object.FindObjectsOfType<PickupModel>(), p => p.transform.position == new Vector3(1f, 5f, 0f));
		Assert.Empty(_kills);
		Assert.True(Player.inst.IsPowerupActive(UpgradeType.Shield));
	}

	// J27
	[Fact]
	public void EveryHazardKillsTheUnshieldedJellyWithItsKillType()
	{
		StartRun();
		var at = new Vector2(0f, 6f);
		// All hazards sit at (0, 6), and the spitter is made to spit so that a projectile exists.
		Place(Scene.zone.spikerTrack, at);
		var spitter = Place(Scene.zone.spitterTrack, at);
		EngineLoop.Run(() => spitter.SendMessage("Spit"));
		EngineLoop.RunSeconds(0.5f);
		var spiker = Object.FindObjectOfType<Spiker>();
		var projectile = Object.FindObjectOfType<SpitterProjectile>();

		Enter(spiker.transform.FindChild("Trigger"), Jelly());
		Enter(spitter, MainCollider());
		Collide(projectile, MainCollider(), projectile.collider2D, at, Vector2.right);
		Enter(Place(Scene.zone.spikesTrack, at).transform.FindChild("SprtSpike"), Jelly());
		Enter(Place(Scene.zone.mineTrack, at), MainCollider());
		Enter(Place(Scene.zone.obstaclePlantTrack, at).GetComponentInChildren<ObstaclePlant>().GetComponentInChildren<Collider2D>(), Jelly());
		Enter(Place(Scene.zone.windBlowerTrack, at), MainCollider());
		// Each of the seven contacts must produce exactly one game over, in the order the contacts
		// were sent.
		Assert.Equal(new[] { KillType.Spiker, KillType.Spitter, KillType.SpitterProjectile, KillType.Spike, KillType.Mine, KillType.ObstaclePlant, KillType.WindBlower }, _kills);
	}

	[Fact]
	public void GrowPlantsDestroyHazardsWithAFlashAndAnEffect()
	{
		StartRun();
		var at = new Vector2(0f, 6f);
		var spike = Place(Scene.zone.spikesTrack, at).GetComponent<Spike>();
		var mine = Place(Scene.zone.mineTrack, at);
		var blower = Place(Scene.zone.windBlowerTrack, at);
		var plant = Place(Scene.zone.obstaclePlantTrack, at).GetComponentInChildren<ObstaclePlant>();
		EngineLoop.Run(() => SpikerManager.inst.Spawn(at, Quaternion.identity));
		var spiker = Object.FindObjectOfType<Spiker>();
		EngineLoop.RunFrame();

		// The same plant trigger hits five hazards, and each hit is a GrowPlantLeft. The mine
		// vanishes at once with its own effect, and the blower is switched to the solid-colour
		// material.
		Enter(spike.sprtSpike, Plant());
		Enter(mine, Plant());
		Enter(blower, Plant());
		Enter(plant.GetComponentInChildren<Collider2D>(), Plant());
		Enter(spiker.transform.FindChild("Trigger"), Plant());
		Assert.Equal(5, _hits.Count(k => k == KillType.GrowPlantLeft));
		Assert.False(mine.activeSelf);
		Assert.Single(ActiveFx("fx_mineExplode"));
		Assert.Same(MaterialManager.inst.spritesSolidColor, blower.GetComponent<SpriteRenderer>().sharedMaterial);
		// After 0.2 s the spike, blower and obstacle plant are off and the spiker plays die_unity,
		// then the spiker is gone half a second later. Four plant-explode effects remain: spike,
		// blower, plant and spiker.
		EngineLoop.RunSeconds(0.2f);
		Assert.False(spike.sprtSpike.enabled);
		Assert.False(blower.activeSelf);
		Assert.False(plant.GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.Contains("die_unity", spiker.transform.FindChild("SpikerModel").animation.playedClips);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(spiker.gameObject.activeSelf);
		Assert.Equal(4, ActiveFx("fx_plantExplode").Count());
		Assert.Empty(_kills);
	}

	[Fact]
	public void TheSpikerJumpsOntoTheWallItFaces()
	{
		StartRun();
		float y = 6f;
		// Spawned 2 units right of the left wall and rotated 90 degrees, so its up points left. It
		// jumps within 1.6 s, and by 3.6 s it has landed within 0.3 of the wall with up pointing
		// right.
		EngineLoop.Run(() => SpikerManager.inst.Spawn(new Vector2(Scene.zoneWallData.GetXLeft(y) + 2f, y), Quaternion.Euler(0f, 0f, 90f)));
		var spiker = Object.FindObjectOfType<Spiker>();
		var model = spiker.transform.FindChild("SpikerModel").animation;
		EngineLoop.RunSeconds(1.6f);
		Assert.Contains("Jump_unity", model.playedClips);
		Assert.Contains(SoundKit.instance.playedSounds, s => s.clip.name == "SpikerJump");
		EngineLoop.RunSeconds(2f);
		Assert.Contains("Land_unity", model.playedClips);
		Assert.InRange(spiker.transform.position.x - Scene.zoneWallData.GetXLeft(y), 0f, 0.3f);
		Assert.True(spiker.transform.up.x > 0.9f);
	}

	[Fact]
	public void TheSpitterSpitsOnItsOwnAndItsProjectileBreaksOnWallsAfterItsHits()
	{
		StartRun();
		var spitter = Place(Scene.zone.spitterTrack, new Vector2(2f, 6f), 180f).GetComponent<Spitter>();
		// Placed at angle 180, the spitter fires on its own within 2.5 s. The projectile moves at
		// minus launchVelocity in x and carries sprite1 and the KillTrigger tag.
		EngineLoop.RunSeconds(2.5f);
		Assert.Contains(SoundKit.instance.playedSounds, s => s.clip.name == "Spit");
		var projectile = Object.FindObjectOfType<SpitterProjectile>();
		Assert.Equal(-spitter.launchVelocity, projectile.rigidbody2D.velocity.x, 3);
		Assert.Same(ProjectileManager.inst.sprite1, projectile.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal("KillTrigger", projectile.tag);
		Collide(projectile, LeftRockWall(), projectile.collider2D, projectile.transform.position, Vector2.right);
		Assert.False(projectile.gameObject.activeSelf);
		Assert.Single(ActiveFx("fx_plantExplode"));

		// Launched with 2 hits, the projectile takes sprite2, survives the first wall hit with a
		// sound and breaks on the second. With 1 hit, it broke on the first.
		EngineLoop.Run(() => ProjectileManager.inst.Launch(Vector2.left, new Vector2(1f, 5f), 2));
		Assert.Same(ProjectileManager.inst.sprite2, projectile.GetComponent<SpriteRenderer>().sprite);
		Collide(projectile, LeftRockWall(), projectile.collider2D, new Vector2(1f, 5f), Vector2.right);
		Assert.True(projectile.gameObject.activeSelf);
		Assert.Contains(SoundKit.instance.playedSounds, s => s.clip == AudioManager.inst.acProjectileHit);
		Collide(projectile, LeftRockWall(), projectile.collider2D, new Vector2(1f, 5f), Vector2.right);
		Assert.False(projectile.gameObject.activeSelf);
	}

	[Fact]
	public void TheSpikeDigsAndPopsOutOfItsHole()
	{
		StartRun();
		var spike = Place(Scene.zone.spikesTrack, new Vector2(0f, 6f));
		var animator = spike.GetComponentInChildren<Animator>();
		// By 4.1 s after placement, the spike has played SpikeHoleInOut and both sounds.
		EngineLoop.RunSeconds(4.1f);
		Assert.Contains("SpikeHoleInOut", animator.playedStates);
		Assert.Contains(SoundKit.instance.playedSounds, s => s.clip.name == "Digging");
		Assert.Contains(SoundKit.instance.playedSounds, s => s.clip.name == "SpikeInOut");
	}

	[Fact]
	public void TheMineShakesAndSteamsOnlyNearTheViewsCentre()
	{
		StartRun();
		var frustum = GameCameraModel.inst.frustum;
		// near is at the view's centre height and far is 3.5 above it. After a camera-move event
		// only near steams and shakes, staying within 0.3 of its spot, while far moves no more
		// than 0.04.
		var nearAt = new Vector3(0f, frustum.yCenter, 0f);
		var farAt = new Vector3(1f, frustum.yCenter + 3.5f, 0f);
		var near = Place(Scene.zone.mineTrack, nearAt).GetComponent<Mine>();
		var far = Place(Scene.zone.mineTrack, farAt).GetComponent<Mine>();
		EngineLoop.RunFrames(2);
		EngineLoop.Run(() => EventManager.FireCameraMove(frustum));
		EngineLoop.RunFrames(5);
		Assert.True(near.psSteam.isPlaying);
		Assert.False(far.psSteam.isPlaying);
		Assert.NotEqual(nearAt, near.transform.position);
		Assert.InRange(Vector3.Distance(near.transform.position, nearAt), 0f, 0.3f);
		Assert.InRange(Vector3.Distance(far.transform.position, farAt), 0f, 0.04f);
	}

	[Fact]
	public void AnObstaclePlantFitsTheGapOrItsPickerGoesBelowTheCave()
	{
		StartRun();
		float y = 6f;
		// wide sits 0.1 left of the right wall at angle 180, and its plant is scaled to 1.5 in x.
		// narrow, 2 units from the left wall, has its picker moved to y = -500.
		var wide = Place(Scene.zone.obstaclePlantTrack, new Vector2(Scene.zoneWallData.GetXRight(y) - 0.1f, y), 180f);
		var narrow = Place(Scene.zone.obstaclePlantTrack, new Vector2(Scene.zoneWallData.GetXLeft(y) + 2f, y), 180f);
		EngineLoop.RunFrames(3);
		Assert.Equal(1.5f, wide.GetComponentInChildren<ObstaclePlant>().transform.localScale.x, 2);
		Assert.Equal(-500f, narrow.transform.position.y);
	}

	[Fact]
	public void ARecycledPlantPickerGivesItsPlantBackAndTakesOneAgain()
	{
		StartRun();
		var picker = Place(Scene.zone.obstaclePlantTrack, new Vector2(0f, 6f));
		var plant = picker.GetComponentInChildren<ObstaclePlant>().gameObject;
		// Recycling the picker deactivates its plant. Activating the picker again takes a plant
		// again, leaving exactly one ObstaclePlant among its children.
		EngineLoop.Run(() => picker.GetComponent<Recyclable>().Recycle());
		Assert.False(plant.activeSelf);
		EngineLoop.Run(() => picker.SetActive(true));
		Assert.Single(picker.GetComponentsInChildren<ObstaclePlant>());
	}

	[Fact]
	public void ADottedLineSetsItsCopiesAlongFromItsFirstDot()
	{
		GameObject line = null;
		EngineLoop.LoadScene(() =>
		{
			// The first dot is at local (0.5, 0) of a line at (3, 2). With amount 2 and spacing 1,
			// copies are added at x 4.5 and 5.5, giving three dots.
			line = new GameObject("DottedLine");
			line.transform.position = new Vector3(3f, 2f, 0f);
			Scene.Obj("Dot", line.transform).transform.localPosition = new Vector3(0.5f, 0f, 0f);
			var dotted = line.AddComponent<DottedLine>();
			dotted.amount = 2;
			dotted.spacing = 1f;
		});
		var dots = line.GetComponentsInChildren<Transform>().Where(t => t != line.transform).Select(t => t.position);
		Assert.Equal(new[] { new Vector3(3.5f, 2f, 0f), new Vector3(4.5f, 2f, 0f), new Vector3(5.5f, 2f, 0f) }, dots);
	}

	[Fact]
	public void AWindBlowerPushesOrPullsThePlayerWhileInsideItsTrigger()
	{
		StartRun();
		var blower = Place(Scene.zone.windBlowerTrack, new Vector2(0f, 6f)).GetComponent<WindBlower>();
		var wind = blower.transform.FindChild("windTrigger");
		// Push mode sets the wind force to the right while the player is inside and to zero on
		// exit. Pull mode hides fx_push and gives a leftward force, and recycling the blower
		// clears the force even while the player is inside.
		EngineLoop.Run(() => blower.SetIsPush(true));
		Enter(wind, MainCollider());
		Assert.Equal(Vector2.right, PlayerWindForce.inst.windForce);
		EngineLoop.Run(() => wind.SendMessage("OnTriggerExit2D", MainCollider()));
		Assert.Equal(Vector2.zero, PlayerWindForce.inst.windForce);

		EngineLoop.Run(() => blower.SetIsPush(false));
		Assert.False(blower.transform.FindChild("fx_push").gameObject.activeSelf);
		Enter(wind, MainCollider());
		Assert.Equal(Vector2.left, PlayerWindForce.inst.windForce);
		EngineLoop.Run(() => blower.GetComponent<Recyclable>().Recycle());
		Assert.Equal(Vector2.zero, PlayerWindForce.inst.windForce);
	}

	// J28
	[Fact]
	public void APlantDestroysARockAndLaunchesThePlayerRestingOnIt()
	{
		StartRun();
		var rock = Object.FindObjectsOfType<RockDestroy>().OrderBy(r => r.transform.position.y).First();
		var collider = rock.transform.FindChild("Collider").collider2D;
		// Uses the lowest breakable rock. The player lands 0.3 right and 0.2 above its centre, and
		// the rock is also told about the contact.
		var point = (Vector2)rock.transform.position + new Vector2(0.3f, 0.2f);
		Land(collider, point);
		Collide(rock, MainCollider(), collider, point, Vector2.left);
		bool jumped = false;
		EventManager.onPlayerJump += () => jumped = true;

		// The plant hit flashes the rock, breaks it after 0.2 s with an effect at its position and
		// fires the jump event. The launch is the unit vector from rock centre to contact times 8:
		// (0.3, 0.2) normalises to about (0.83, 0.55), so x is about 6.66, checked to one decimal.
		Enter(rock, Plant());
		Assert.Equal(new[] { KillType.GrowPlantLeft }, _hits);
		Assert.Same(MaterialManager.inst.spritesSolidColor, rock.GetComponent<SpriteRenderer>().sharedMaterial);
		EngineLoop.RunSeconds(0.2f);
		Assert.False(rock.gameObject.activeSelf);
		Assert.Equal(rock.transform.position, ActiveFx("fx_rockExplode").Single().transform.position);
		Assert.True(jumped);
		var launch = (point - (Vector2)rock.transform.position).normalized * 8f;
		Assert.Equal(launch.x, Scene.player.rigidbody2D.velocity.x, 1);
	}

	[Fact]
	public void ARockThePlayerJumpedOffBreaksWithoutALaunch()
	{
		StartRun();
		var rock = Object.FindObjectsOfType<RockDestroy>().OrderBy(r => r.transform.position.y).First();
		var collider = rock.transform.FindChild("Collider").collider2D;
		Land(collider, rock.transform.position);
		Collide(rock, MainCollider(), collider, rock.transform.position, Vector2.left);
		// Having already jumped off, the player is not relaunched when the rock breaks: the
		// captured velocity is nonzero and the later y speed is lower than it.
		Jump();
		var velocity = Scene.player.rigidbody2D.velocity;
		Enter(rock, Plant());
		EngineLoop.RunSeconds(0.2f);
		Assert.False(rock.gameObject.activeSelf);
		Assert.NotEqual(Vector2.zero, velocity);
		Assert.True(Scene.player.rigidbody2D.velocity.y < velocity.y);
	}
}
