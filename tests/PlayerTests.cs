/*
 * Drives the jelly player and its follow camera through real runs, with wall contacts, touches and
 * timed frames. StartRun launches a run, Wall creates a tagged wall collider together with the
 * matching zone wall data that plants and slime read, and Contact places the jelly half a unit
 * right of the left wall, sets its velocity and sends the collision message to its main collider.
 * Touch feeds one touch and advances one frame. The constructor resets the world, builds the scene
 * and caches the player's body, main collider, eyes and the camera follow for every test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The player and the camera (J9-J16), run from GameLogic's onStartGame through the scene's objects; contacts
// are delivered to the jelly's collider as the engine sends them.
public class PlayerTests
{
	readonly Rigidbody2D _body;
	readonly Collider2D _main;
	readonly PlayerEyesModel _eyes;
	readonly SmoothFollowCamera _follow;

	public PlayerTests()
	{
		World.Fresh();
		Scene.Build();
		_body = Scene.player.GetComponent<Rigidbody2D>();
		_main = Scene.player.FindChild("MainCollider").GetComponent<Collider2D>();
		_eyes = Scene.player.GetComponent<PlayerEyesModel>();
		_follow = Scene.mainCamera.GetComponent<SmoothFollowCamera>();
	}

	// A run as the player starts it, up to the launch.
	void StartRun()
	{
		World.StartRun();
		EngineLoop.RunSeconds(1.2f);
	}

	// A wall collider as WallColliderManager places it, and the wall data the plants and the slime follow.
	static Collider2D Wall(string tag, bool isLeft = true)
	{
		// The collider's x matches the edge points fired just before it, so the plants and the
		// slime follow the same line the jelly hits.
		float x = isLeft ? -3f : 3f;
		var data = new ZoneWallData();
		data.leftEdgeData.edgePoints = new List<Vector2> { new Vector2(-3f, -20f), new Vector2(-3f, 300f) };
		data.rightEdgeData.edgePoints = new List<Vector2> { new Vector2(3f, -20f), new Vector2(3f, 300f) };
		ZoneManager.FireZoneWallDataCreated(data);
		var go = new GameObject("WallCollider", typeof(PolygonCollider2D), typeof(WallCollider));
		go.GetComponent<WallCollider>().Place(new List<Vector2> { new Vector2(x, -20f), new Vector2(x, 300f) }, isLeft, tag, new PhysicsMaterial2D(tag));
		return go.GetComponent<Collider2D>();
	}

	// The jelly flying into the wall at its height; the contact point.
	Vector3 Contact(Collider2D wall, Vector2 velocity, string message = "OnCollisionEnter2D")
	{
		// The contact point is always on the left wall at x = -3, level with the jelly; the jelly
		// is put 0.5 to its right, at x = -2.5.
		var point = new Vector3(-3f, Scene.player.position.y, 0f);
		EngineLoop.Run(() =>
		{
			Scene.player.position = point + new Vector3(0.5f, 0f, 0f);
			_body.velocity = velocity;
			_main.gameObject.SendMessage(message, new Collision2D(wall, _main, point, Vector2.right));
		});
		return point;
	}

	static void Touch(TouchPhase phase, Vector2 world)
	{
		// The world position is converted to screen coordinates through the main camera; finger 1
		// is the finger that drags.
		Input.SetTouches(new Touch { fingerId = 1, phase = phase, position = Camera.main.WorldToScreenPoint(world) });
		EngineLoop.RunFrame();
	}

	[Fact]
	public void DragAndReleaseLaunchesFromTheDragVector()
	{
		StartRun();
		Contact(Wall("Rock"), new Vector2(-3f, 2f));
		EngineLoop.RunFrames(3);
		Vector2 start = Scene.player.position;
		Vector2 jump = Vector2.zero;
		EventManager.onPlayerJump += () => jump = _body.velocity;

		Touch(TouchPhase.Began, start);
		Touch(TouchPhase.Moved, start + new Vector2(-1f, -1.5f));
		Assert.True(Scene.player.GetComponent<AudioSource>().isPlaying);
		Assert.Same(_eyes.sprtOpen, _eyes.sprtEyes.sprite);
		// a second finger that touches down meanwhile does not move the drag
		Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Stationary, position = Camera.main.WorldToScreenPoint(start + new Vector2(-1f, -1.5f)) },
			new Touch { fingerId = 2, phase = TouchPhase.Began, position = Camera.main.WorldToScreenPoint(start + new Vector2(1f, -0.5f)) });
		EngineLoop.RunFrame();
		Touch(TouchPhase.Ended, start + new Vector2(-1f, -1.5f));
		EngineLoop.RunFrames(5);

		// The launch is the drag reversed and scaled by 8: a drag of (-1, -1.5) gives (8, 12).
		Assert.Equal(8f, jump.x, 2);
		Assert.Equal(12f, jump.y, 2);
		Assert.False(Player.inst.IsResting());
	}

	[Fact]
	public void ARockInTheWayMakesTheShotInvalid()
	{
		StartRun();
		Contact(Wall("Rock"), new Vector2(-3f, 2f));
		EngineLoop.RunFrames(3);
		Vector2 start = Scene.player.position;
		var rock = Object.FindObjectsOfType<RockDestroy>().First();
		// The rock sits at (0.5, 0.75) from the start, half the reversed drag, so it lies on the
		// launch path.
		rock.transform.position = start + new Vector2(0.5f, 0.75f);
		bool jumped = false;
		EventManager.onPlayerJump += () => jumped = true;

		Touch(TouchPhase.Began, start);
		Touch(TouchPhase.Moved, start + new Vector2(-1f, -1.5f));
		EngineLoop.RunSeconds(0.2f);
		// Closed eyes show that the shot is invalid while the player is still aiming.
		Assert.Same(_eyes.sprtClosed, _eyes.sprtEyes.sprite);
		Touch(TouchPhase.Ended, start + new Vector2(-1f, -1.5f));
		EngineLoop.RunSeconds(0.5f);

		Assert.False(jumped);
		Assert.True(Player.inst.IsResting());
		Assert.Same(_eyes.sprtResting, _eyes.sprtEyes.sprite);
	}

	[Theory]
	[InlineData("Rock", 5f, true, "fx_rockLand")]
	[InlineData("Mud", 0.5f, true, "fx_mud")]
	[InlineData("Mud", 5f, false, "fx_mud")]
	[InlineData("Ice", 0.5f, false, "fx_ice")]
	public void WallContactSticksBySurface(string surface, float speed, bool sticks, string fx)
	{
		StartRun();
		var wall = Wall(surface);
		bool landed = false;
		EventManager.onPlayerLand += c => landed = true;

		// The 0.6 and 0.8 factors make the speed exactly the given value. Rock holds at 5, mud
		// holds at 0.5 but not at 5, and ice does not hold even at 0.5.
		var point = Contact(wall, new Vector2(-speed * 0.6f, -speed * 0.8f));
		EngineLoop.RunFrames(2);

		Assert.Equal(sticks, landed);
		Assert.Equal(sticks, Player.inst.IsResting());
		Assert.Equal(sticks, _body.velocity == Vector2.zero);
		var effects = CollisionFxManager.inst;
		Assert.Equal(point, effects.transform.position);
		Assert.True(effects.transform.FindChild(fx).GetComponent<ParticleSystem>().isPlaying);
		var slime = Object.FindObjectOfType<SlimeManager>().GetComponentsInChildren<TiledLine>();
		// A slime line with at least two points shows that the contact left a trail.
		Assert.Contains(slime, l => l.line.numPoints >= 2);
	}

	[Fact]
	public void MudSlidesDownWithFrictionAndUpWithout()
	{
		StartRun();
		var mud = Wall("Mud");
		Contact(mud, new Vector2(0f, -5f));
		// Sliding down mud gives friction 40; moving up on it in a stay contact drops friction to
		// 0.1, and the jelly does not rest.
		Assert.Equal(40f, _main.sharedMaterial.friction);
		EngineLoop.RunSeconds(0.3f);
		Contact(mud, new Vector2(0f, 5f), "OnCollisionStay2D");
		Assert.Equal(0.1f, _main.sharedMaterial.friction);
		Assert.False(Player.inst.IsResting());
	}

	[Fact]
	public void BounceBoostsTheJellyUpAndNeverSticks()
	{
		StartRun();
		bool bounced = false;
		EventManager.onPlayerBounce += () => bounced = true;

		Contact(Wall("Bounce"), new Vector2(-5f, -5f));
		Assert.True(bounced);
		EngineLoop.RunFrames(2);

		// A down-left hit at (-5, -5) leaves with upward speed above 5 and a total speed between 6
		// and 20.
		Assert.True(_body.velocity.y > 5f);
		Assert.InRange(_body.velocity.magnitude, 6f, 20f);
		Assert.False(Player.inst.IsResting());
	}

	[Fact]
	public void ContactsBeforeTheStickDelayAndAfterLandingAreIgnored()
	{
		StartRun();
		var rock = Wall("Rock");
		EngineLoop.Run(() => Player.inst.ExplicitLaunch(new Vector2(0f, 1f)));
		// A contact right after the launch falls inside the stick delay and is ignored; after 0.1
		// s the same contact sticks.
		Contact(rock, Vector2.zero);
		Assert.False(Player.inst.IsResting());

		EngineLoop.RunSeconds(0.1f);
		Contact(rock, Vector2.zero);
		Assert.True(Player.inst.IsResting());
		bool bounced = false;
		EventManager.onPlayerBounce += () => bounced = true;
		// Once the jelly has landed, even a bounce wall is ignored and its velocity stays zero.
		Contact(Wall("Bounce"), new Vector2(0f, -5f));
		EngineLoop.RunFrames(3);
		Assert.False(bounced);
		Assert.Equal(Vector2.zero, _body.velocity);
	}

	[Fact]
	public void HeightReachedIsTheHighestPointAndMarkersShowTheRecords()
	{
		SaveManager.inst.bestHeight = 30;
		ProfileManager.inst.SetBestHeight(30);
		StartRun();
		var records = Object.FindObjectOfType<HeightRecordManager>();
		Assert.Equal("30 m", records.hrPlayer.lblHeight.text);
		EngineLoop.RunFrame();
		// The player's record marker is drawn at world height 30, the saved best height.
		Assert.Equal(30f, records.hrPlayer.tDottedLine.position.y);

		EngineLoop.Run(() => Scene.player.position = new Vector3(0f, 97f, 0f));
		_body.velocity = Vector2.zero;
		EngineLoop.RunSeconds(1.5f);

		Assert.True(Scene.player.position.y < 90f);
		// heightReached keeps the top of 97 after the jelly falls below 90, and the friend marker
		// moves on to the next target, Gummy at 100 m.
		Assert.Equal(97f, SessionData.inst.heightReached, 1);
		Assert.Equal("Gummy", records.hrFriends.lblName.text);
		Assert.Equal("100 m", records.hrFriends.lblHeight.text);
		float screenY = Scene.mainCamera.WorldToScreenPoint(new Vector3(0f, 30f, 0f)).y;
		// The UI marker and world height 30 must land on the same screen row, to within 1.
		Assert.Equal(screenY, Scene.uiCamera.WorldToScreenPoint(records.hrPlayer.transform.position).y, 1);
	}

	[Fact]
	public void CameraFollowsInStatesAndPushesOnlyUp()
	{
		StartRun();
		Assert.Equal(0.01f, _follow.smoothTime);
		int moves = 0;
		EventManager.onCameraMove += f => { moves++; Assert.Equal(Scene.mainCamera.transform.position.y, f.yCenter, 3); };

		EngineLoop.Run(() => Player.inst.ExplicitLaunch(new Vector2(0f, 1.5f)));
		// smoothTime is 0.01 while resting and 0.3 in flight.
		Assert.Equal(0.3f, _follow.smoothTime);
		EngineLoop.RunSeconds(1.5f);
		float top = Scene.mainCamera.transform.position.y;
		Assert.True(top > 5f);
		Assert.True(moves > 0);
		EngineLoop.RunSeconds(2f);
		Assert.True(Scene.player.position.y < top - 5f);
		// After the jelly has fallen more than 5 below the camera's top, the camera has not moved
		// down.
		Assert.True(Scene.mainCamera.transform.position.y >= top - 0.01f);

		EngineLoop.Run(() => Scene.player.position = new Vector3(3.5f, Scene.player.position.y, 0f));
		EngineLoop.RunSeconds(2f);
		// With the jelly at x = 3.5 the camera settles at x = 1.5.
		Assert.Equal(1.5f, Scene.mainCamera.transform.position.x, 1);

		EngineLoop.Run(EventManager.FireGameCleanup);
		// Cleanup puts the camera back to its start position at once.
		Assert.Equal(new Vector3(0f, -5f, -10f), Scene.mainCamera.transform.position);
	}

	[Fact]
	public void GrowPlantsCatchUpAlongTheWallsAndKillTheJelly()
	{
		StartRun();
		Wall("Rock");
		var plant = Scene.growPlants[0];
		var tip = plant.transform.FindChild("Bone29");
		EngineLoop.Run(() => SessionData.inst.heightReached = 20f);
		EngineLoop.RunSeconds(1.5f);
		// At height 20 the plant grows at its catch-up speed; after 9 s its tip is between y 4 and
		// 10 near x -2.75, beside the wall at -3, and later it slows to 0.8 or less.
		Assert.Equal(plant.catchUpSpeed, plant.speed);
		EngineLoop.RunSeconds(7.5f);
		Assert.InRange(tip.position.y, 4f, 10f);
		Assert.Equal(-2.75f, tip.position.x, 0);
		EngineLoop.RunSeconds(3f);
		Assert.InRange(plant.speed, 0f, 0.8f);

		KillType? killed = null;
		EventManager.onGameOver += k => killed = k;
		var trigger = Scene.growPlants[1].GetComponentsInChildren<GrowPlantTrigger>()[0];
		// A trigger on the second plant reports GrowPlantRight.
		trigger.SendMessage("OnTriggerEnter2D", _main);
		Assert.Equal(KillType.GrowPlantRight, killed);
	}

	[Fact]
	public void AnItemHitPausesThePlantWithTheJellyTexture()
	{
		StartRun();
		var plant = Scene.growPlants[0];
		var mesh = plant.transform.FindChild("PlantMesh").GetComponent<Renderer>();
		EngineLoop.Run(() => SessionData.inst.heightReached = 6f);
		EngineLoop.RunSeconds(10f);

		// A 2 s item hit stops the plant and shows the jelly texture at 0.5 s and 1.5 s; at 2.5 s
		// both are back.
		EngineLoop.Run(() => EventManager.FireItemHit(KillType.GrowPlantLeft, 2f));
		EngineLoop.RunSeconds(0.5f);
		Assert.Same(plant.texJellyPlant, mesh.sharedMaterial.mainTexture);
		Assert.Equal(0f, plant.speed, 2);
		EngineLoop.RunSeconds(1f);
		Assert.Equal(0f, plant.speed, 2);
		EngineLoop.RunSeconds(1f);
		Assert.NotSame(plant.texJellyPlant, mesh.sharedMaterial.mainTexture);
		Assert.True(plant.speed > 0.1f);
	}

	[Fact]
	public void AGameOverDuringAnItemHitGivesThePlantItsTextureBack()
	{
		StartRun();
		var plant = Scene.growPlants[0];
		var mesh = plant.transform.FindChild("PlantMesh").GetComponent<Renderer>();
		var texture = mesh.sharedMaterial.mainTexture;
		EngineLoop.Run(() => SessionData.inst.heightReached = 6f);
		EngineLoop.RunSeconds(10f);
		EngineLoop.Run(() => EventManager.FireItemHit(KillType.GrowPlantLeft, 2f));
		EngineLoop.RunSeconds(0.5f);
		Assert.Same(plant.texJellyPlant, mesh.sharedMaterial.mainTexture);

		// A game over while the hit is running still restores the plant's own texture.
		EngineLoop.Run(() => EventManager.FireGameOver(KillType.Spike));
		EngineLoop.RunSeconds(3f);
		Assert.Same(texture, mesh.sharedMaterial.mainTexture);
	}

	[Fact]
	public void WindPushesTheJellyOnlyInFlight()
	{
		StartRun();
		PlayerWindForce.inst.windForce = new Vector2(6f, 0f);
		float vx = _body.velocity.x;
		EngineLoop.RunSeconds(0.5f);
		// A force of 6 over 0.5 s adds about 3 to the horizontal speed.
		Assert.Equal(vx + 3f, _body.velocity.x, 0);

		Contact(Wall("Rock"), Vector2.zero);
		EngineLoop.RunSeconds(0.5f);
		// Once resting at x = -2.5 (the wall plus 0.5), the wind does not move the jelly.
		Assert.Equal(new Vector3(-2.5f, Scene.player.position.y, 0f), Scene.player.position);
	}

	[Fact]
	public void PowerupsRunOnThePlayerBlinkAndEnd()
	{
		UpgradeManager.inst.durations = new[] { 4f, 6f, 8f, 10f };
		StartRun();
		var finished = new List<UpgradeType>();
		EventManager.onPowerupFinished += finished.Add;
		var shield = Scene.player.FindChild("PowerupShield");

		EngineLoop.Run(() => EventManager.FirePowerupPickup(Scene.player.position, UpgradeType.Shield, false));
		Assert.True(Player.inst.IsPowerupActive(UpgradeType.Shield));
		Assert.True(shield.FindChild("ShieldTrigger").GetComponent<Collider2D>().enabled);
		EngineLoop.RunSeconds(3f);
		var particles = shield.GetComponentInChildren<ParticleSystem>().renderer;
		bool blinked = false;
		// The loop is capped at 120 frames; the shield's particles must blink off at least once
		// before it ends.
		for (int i = 0; i < 120 && Player.inst.IsPowerupActive(UpgradeType.Shield); i++)
		{
			EngineLoop.RunFrame();
			blinked |= !particles.enabled;
		}
		Assert.True(blinked);
		Assert.False(Player.inst.IsPowerupActive(UpgradeType.Shield));
		Assert.Equal(new[] { UpgradeType.Shield }, finished);

		EngineLoop.Run(() => EventManager.FirePowerupPickup(Scene.player.position, UpgradeType.Magnet, false));
		EngineLoop.Run(() => EventManager.FirePowerupPickup(Scene.player.position, UpgradeType.Sticky, false));
		// Picking up Sticky after Magnet leaves only Sticky active.
		Assert.False(Player.inst.IsPowerupActive(UpgradeType.Magnet));
		Assert.True(Player.inst.IsPowerupActive(UpgradeType.Sticky));
	}

	[Fact]
	public void SuperStartsSeveralPowerupsAndItsOwn()
	{
		UpgradeManager.inst.durations = new[] { 4f, 6f, 8f, 10f };
		SaveManager.inst.SetUnlockedLevel(UpgradeType.Super, 0);
		StartRun();
		var timed = new[] { UpgradeType.Shield, UpgradeType.Magnet, UpgradeType.JellyWall, UpgradeType.Sticky };

		EngineLoop.Run(() => EventManager.FirePowerupPickup(Scene.player.position, UpgradeType.Super, false));

		Assert.True(Player.inst.IsPowerupActive(UpgradeType.Super));
		// Super turns on exactly two of the four timed powerups, and Super itself ends within 5 s.
		Assert.Equal(2, timed.Count(Player.inst.IsPowerupActive));
		Assert.True(Scene.player.FindChild("PowerupSuper").FindChild("psPowerupSuper").gameObject.activeSelf);
		EngineLoop.RunSeconds(5f);
		Assert.False(Player.inst.IsPowerupActive(UpgradeType.Super));
	}

	[Fact]
	public void GameOverKillsTheJellyAndCleanupHidesIt()
	{
		StartRun();
		var jelly = Object.FindObjectOfType<JellySprite>();
		EngineLoop.Run(() => EventManager.FireGameOver(KillType.Spike));
		Assert.True(_body.isKinematic);
		Assert.False(_main.enabled);
		Assert.All(jelly.ReferencePoints, p => Assert.False(p.Collider.enabled));
		Assert.True(Scene.player.FindChild("prefab_fx_jellyDies").GetComponent<ParticleSystem>().isPlaying);
		Assert.Contains(SoundKit.instance.playedSounds, s => s.clip.name == "PlayerDies");
		bool shaken = false;
		for (int i = 0; i < 20; i++)
		{
			EngineLoop.RunFrame();
			// The shake offset must move away from zero within 20 frames of the death.
			shaken |= _follow.shakeHelper.position != Vector3.zero;
		}
		Assert.True(shaken);

		EngineLoop.Run(EventManager.FireGameCleanup);
		// Cleanup hides the jelly body and its eyes.
		Assert.False(jelly.renderer.enabled);
		Assert.False(_eyes.sprtEyes.enabled);
	}
}
