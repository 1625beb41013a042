using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Pickups, the powerup launcher, jelly walls, the shield, hazards and rocks (J23-J28) in a run started from the
// main menu; contacts are delivered to the objects as the engine sends them.
public class ItemsTests
{
	readonly List<KillType> _kills = new List<KillType>();
	readonly List<KillType> _hits = new List<KillType>();
	readonly List<string> _scores = new List<string>();

	public ItemsTests()
	{
		World.Fresh();
		Scene.Build();
		EventManager.onGameOver += _kills.Add;
		EventManager.onItemHit += (kill, value) => _hits.Add(kill);
		EventManager.onAddScore += (amount, combo, type) => _scores.Add(amount + " " + type);
	}

	static void StartRun()
	{
		bool launched = false;
		EventManager.onLaunch += () => launched = true;
		World.StartRun();
		World.Until(() => launched);
	}

	static Collider2D Jelly()
	{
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
		return Scene.growPlants[0].GetComponentsInChildren<GrowPlantTrigger>()[0].collider2D;
	}

	static void Enter(Component target, Collider2D other)
	{
		EngineLoop.Run(() => target.SendMessage("OnTriggerEnter2D", other));
	}

	static void Collide(Component target, Collider2D other, Vector2 point, Vector2 normal)
	{
		EngineLoop.Run(() => target.SendMessage("OnCollisionEnter2D", new Collision2D(other, target.GetComponent<Collider2D>(), point, normal)));
	}

	static void Pickup(UpgradeType type)
	{
		EngineLoop.Run(() => EventManager.FirePowerupPickup(Scene.player.position, type, false));
	}

	// Handed out by the fill track's pool and placed as the track places it.
	static GameObject Place(FillTrack track, Vector2 position, float angle = 0f)
	{
		GameObject go = null;
		EngineLoop.Run(() =>
		{
			go = track.recyclablePrefab.GetNextFree();
			go.SetActive(true);
			new PlaceDataSimple { position = position, angle = angle }.Place(go);
		});
		return go;
	}

	static PickupModel PlacePickup(PickupType type, Vector2 position)
	{
		EngineLoop.Run(() => Scene.zone.pickupsTrack.PlacePickupManually(type, position));
		EngineLoop.RunFrame();
		return Object.FindObjectsOfType<PickupModel>().Single(p => p.transform.position == (Vector3)position);
	}

	static IEnumerable<GameObject> ActiveFx(string name)
	{
		return Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name.StartsWith(name)).Select(p => p.gameObject);
	}

	// A rock wall collider of the cave on the left, at the player's height.
	static Collider2D LeftRockWall()
	{
		float y = Scene.player.position.y;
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

		Enter(five, Jelly());
		Enter(xp, Jelly());
		Assert.Equal(new[] { 5 }, jellies);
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
		SaveManager.inst.SetUnlockedLevel(UpgradeType.Magnet, 1);
		StartRun();
		Pickup(UpgradeType.Magnet);
		var magnet = Scene.player.FindChild("PowerupMagnet/MagnetTrigger").GetComponent<CircleCollider2D>();
		Assert.Equal(3f, magnet.radius);
		var pickup = PlacePickup(PickupType.GummyOne, (Vector2)Scene.player.position + new Vector2(2f, 2f));

		Enter(pickup, magnet);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Vector3.Distance(pickup.transform.position, Scene.player.position) < 0.5f);
		Enter(pickup, Jelly());
		EngineLoop.RunSeconds(1f);
		Assert.Equal(1, SaveManager.inst.gummy);
	}

	[Fact]
	public void AFriendPickupGiftsThatFriendAtTheRunsEnd()
	{
		var bob = Parse.ParseFacebookUtils.LogInAsync("11", "token", System.DateTime.UtcNow.AddDays(1)).Result;
		bob["facebookId"] = "11";
		bob["bestHeight"] = 40;
		bob["highscore"] = 100;
		bob.SaveAsync().Wait();
		Parse.ParseUser.LogOut();
		FB.SetTestUser("10", "Ann", ("11", "Bob"));
		SaveManager.inst.SetUnlockedLevel(UpgradeType.Friends, 0);
		StartRun();
		var friend = PlacePickup(PickupType.Friend, new Vector2(1f, 4f));
		Assert.Equal("11", friend.profileData.facebookId);
		Assert.True(friend.friendRenderer.gameObject.activeSelf);

		Enter(friend, Jelly());
		EngineLoop.Run(() => EventManager.FireGameOver(KillType.Spike));
		EngineLoop.RunSeconds(2f);
		var gift = Parse.ParseObject.GetQuery("GummyGift").WhereEqualTo("to", "11").FindAsync().Result.Single();
		Assert.Equal(1, gift.Get<int>("amount"));
	}

	// J24
	[Fact]
	public void TheLauncherOpensAHatchInTheLeftWallAndThrowsAPowerupTheJellyCollects()
	{
		EngineLoop.Run(() => SaveManager.inst.playerLevel = 1);
		Scene.powerupLauncher.chanceBase = 1;
		StartRun();
		var launcher = Scene.powerupLauncher;

		// the cave built past 25 m placed the hatch there; the view's top passing it opens it
		Scene.mainCamera.GetComponent<SmoothFollowCamera>().followTarget.position = new Vector3(0f, 20f, -10f);
		World.Until(() => launcher.powerup.gameObject.activeSelf);
		Assert.True(launcher.visual.activeSelf);
		Assert.Equal(new Vector3(Scene.zoneWallData.GetXLeft(25f), 25f, 0f), launcher.transform.position);
		EngineLoop.RunSeconds(1.3f);
		Assert.Contains("Anim_shortCut_HatchOpen", launcher.animatorHatch.playedStates);
		var body = launcher.powerup.rigidbody2D;
		Assert.False(body.isKinematic);
		Assert.True(body.velocity.x > 7f);
		Assert.Same(UpgradeManager.inst.GetUpgradeIcon(UpgradeType.Shield), launcher.powerup.transform.FindChild("Icon").GetComponent<SpriteRenderer>().sprite);

		var picked = new List<UpgradeType>();
		EventManager.onPowerupPickup += (pos, type, super) => picked.Add(type);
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
		Enter(powerup, LeftRockWall());
		Assert.True(powerup.rigidbody2D.isKinematic);
		Assert.Equal(1, (int)powerup.powerupType % 2);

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
		EngineLoop.RunSeconds(3f);
		Assert.False(Scene.powerupLauncher.visual.activeSelf);
		Assert.False(Scene.powerupLauncher.powerup.gameObject.activeSelf);
	}
}
