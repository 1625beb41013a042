/*
 * Checks the game's small standalone components, including counters, layout helpers, physics
 * helpers and debug tools, each on a fresh world. Some tests run inside the built scene and others
 * on bare objects. Timed behaviour is driven by EngineLoop frames or seconds and read back from
 * transforms, bodies and labels. Physics tests compare vectors through AssertNear rather than
 * exact equality.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// J45: the small components, in the scene where the game held them (the settings screen's version line, the
// cave's backdrop) or on their own objects as the debug tools and prototypes were set up.
public class SmallTests
{
	public SmallTests()
	{
		World.Fresh();
	}

	/// <summary>
	/// Creates a named child under parent with the given components, through Scene.Obj.
	/// </summary>
	static GameObject Child(Transform parent, string name, params Type[] components)
	{
		return Scene.Obj(name, parent, components);
	}

	[Fact]
	public void FpsCountersShowTheFrameRateInItsColour()
	{
		// Both counters read the same frame timing. The mesh counter's shadow sits 0.01 above its
		// label as soon as the component is added.
		var hud = new GameObject("HUDFPS").AddComponent<HUDFPS>();
		var meshFps = new GameObject("FPS");
		var label = Child(meshFps.transform, "Label", typeof(TextMesh)).GetComponent<TextMesh>();
		var shadow = Child(meshFps.transform, "LabelShadow", typeof(TextMesh)).GetComponent<TextMesh>();
		meshFps.AddComponent<TextMeshFPS>();
		Assert.Equal(label.transform.position.y + 0.01f, shadow.transform.position.y);

		// Each rate runs fps × 2 frames of 1/fps s, which is two seconds, before the label must
		// show the rate with one decimal (60 → "60.0"). 60 shows white, 20 red and 5 yellow, on
		// both the mesh label and the GUI colour.
		foreach (var (fps, colour) in new[] { (60, Color.white), (20, Color.red), (5, Color.yellow) })
		{
			for (int i = 0; i < fps * 2; i++)
				EngineLoop.RunFrame(1f / fps);
			Assert.Equal(fps.ToString("f1"), label.text);
			Assert.Equal(label.text, shadow.text);
			Assert.Equal(colour, label.color);
			Assert.Equal(colour, GUI.color);
		}
	}

	[Fact]
	public void BackdropLayersFollowTheGameCameraByTheirFactor()
	{
		Scene.Build();
		EngineLoop.RunFrame();
		// With the camera at (2, 30), every layer sits at the camera position times its parallax
		// factor. Layers 0 and 2 end up at different heights, so their factors differ.
		Scene.mainCamera.transform.position = new Vector3(2, 30, -10);
		EngineLoop.RunFrame();
		foreach (var layer in Scene.backdrop)
		{
			Assert.Equal(2 * layer.parallaxFactor, layer.transform.position.x, 4);
			Assert.Equal(30 * layer.parallaxFactor, layer.transform.position.y, 4);
		}
		Assert.NotEqual(Scene.backdrop[0].transform.position.y, Scene.backdrop[2].transform.position.y);
	}

	[Fact]
	public void SettingsScreenShowsTheVersionAtTheBottomOfTheUiView()
	{
		Scene.Build();
		EngineLoop.RunFrame();
		// Activating the settings screen fills the version label with CurrentBundleVersion.version
		// and puts it at the bottom edge of the UI camera's view.
		Scene.screens[ScreenType.Settings].gameObject.SetActive(true);
		EngineLoop.RunFrame();
		var label = Scene.versionLabel.GetComponent<UILabel>();
		Assert.Equal(CurrentBundleVersion.version, label.text);
		Assert.Equal(UICamera2D.inst.frustum.yMin, label.transform.position.y, 4);
	}

	[Fact]
	public void InfoPanelSitsOffTheScreenEdgeAndCentresItsContent()
	{
		Scene.Build();
		InfoPanel panel = null;
		PanelCenter content = null;
		EngineLoop.LoadScene(() =>
		{
			panel = Scene.Obj("InfoPanel").AddComponent<InfoPanel>();
			foreach (var name in new[] { "SprtBorder", "SprtFill", "SprtLine" })
				Child(panel.transform, name, typeof(SpriteRenderer));
			panel.initialSize = new Vector2(8, 6);
			panel.initialDistanceFromScreen = 1;
			panel.initialHeight = 5;
			content = Child(panel.transform, "Content").AddComponent<PanelCenter>();
			content.infoPanel = panel;
		});
		EngineLoop.RunFrame();

		// Size (8, 6), distance 1 and height 5 put the panel 1 unit in from the game camera's left
		// edge at y 5. The border scale is the size times 25 (200, 150), and the line starts at
		// that left edge.
		float xMin = GameCameraModel.inst.frustum.xMin;
		Assert.Equal(new Vector3(xMin + 1, 5, 0), panel.transform.position);
		Assert.Equal(new Vector2(200, 150), (Vector2)panel.transform.FindChild("SprtBorder").localScale);
		Assert.Equal(new Vector3(100, 50, 1), panel.transform.FindChild("SprtFill").localScale);
		var line = panel.transform.FindChild("SprtLine");
		Assert.Equal(xMin, line.position.x, 4);
		Assert.Equal(25f, line.localScale.x, 4);
		// Content is centred at half the panel's width: 4 for width 8, and 5 once the size changes
		// to 10, with no extra frame. Disabling the panel hides the line.
		Assert.Equal(4f, content.transform.localPosition.x);

		panel.size = new Vector2(10, 6);
		Assert.Equal(5f, content.transform.localPosition.x);
		panel.enabled = false;
		Assert.False(line.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void FollowTransformAndPositionOnStartPlaceTheirObjects()
	{
		var cam = new GameObject("UICamera", typeof(Camera), typeof(UICamera2D));
		var target = new GameObject("Target").transform;
		var follower = new GameObject("Follower").AddComponent<FollowTransform>();
		follower.target = target;
		var corner = new GameObject("Corner").AddComponent<PositionOnStart>();
		corner.horizontalScreenPosition = PositionOnStart.HorizontalScreenPosition.Right;
		corner.verticalScreenPosition = PositionOnStart.VerticalScreenPosition.Top;
		var centre = new GameObject("Centre").AddComponent<PositionOnStart>();
		centre.horizontalScreenPosition = PositionOnStart.HorizontalScreenPosition.Left;
		centre.verticalScreenPosition = PositionOnStart.VerticalScreenPosition.Center;
		target.position = new Vector3(3, 4, 0);
		target.rotation = Quaternion.Euler(0, 0, 30);
		// After one frame the follower has copied the target's position and 30° tilt. Each
		// PositionOnStart sits at its chosen frustum edge: right-top at (xMax, yMax) and
		// left-centre at (xMin, yCenter).
		EngineLoop.RunFrame();

		Assert.Equal(target.position, follower.transform.position);
		Assert.Equal(30f, follower.transform.eulerAngles.z, 3);
		var frustum = cam.GetComponent<Frustum2D>();
		Assert.Equal(new Vector3(frustum.xMax, frustum.yMax, 0), corner.transform.position);
		Assert.Equal(new Vector3(frustum.xMin, frustum.yCenter, 0), centre.transform.position);
		Assert.True(frustum.xMax > frustum.xMin);
	}

	[Fact]
	public void RotateTowardsTorquesATiltedBodyUpright()
	{
		// Tilts of 30° and -30° must produce spin of the opposite sign within three frames, while
		// a 3° tilt produces no spin.
		foreach (var (tilt, sign) in new[] { (30f, -1), (-30f, 1), (3f, 0) })
		{
			var body = new GameObject("Body", typeof(Rigidbody2D), typeof(RotateTowards));
			body.rigidbody2D.gravityScale = 0;
			body.transform.rotation = Quaternion.Euler(0, 0, tilt);
			EngineLoop.RunFrames(3);
			Assert.Equal(sign, Math.Sign(body.rigidbody2D.angularVelocity));
		}
	}

	[Fact]
	public void PhysicsHelperBouncesByTypeWithAnEasedImpact()
	{
		var body = new GameObject("Body", typeof(Rigidbody2D)).rigidbody2D;
		body.gravityScale = 0;
		body.mass = 1.5f;
		Vector2 hit = new Vector2(3, -4);
		// Each bounce starts from the hit velocity, applies a force of 100 and steps 0.02 s. It
		// then returns the velocity scaled by mass over time step (1.5 / 0.02), so the result
		// compares against forces.
		Func<PhysicsHelper.BounceType, Vector2, float, Vector2> bounce = (type, normal, influence) =>
		{
			body.velocity = hit;
			PhysicsHelper.BounceRigidbody(type, body, hit, 100, influence, normal);
			EngineLoop.RunFrame(0.02f);
			return body.velocity / 0.02f * 1.5f;
		};

		// The Simple type pushes along the up normal with the plain 100, whatever the hit.
		AssertNear(new Vector2(0, 100), bounce(PhysicsHelper.BounceType.Simple, Vector2.up, 0));
		// mass 1.5 weighs 2.5, the impact (|hit| 5 of 10) eases in to a quarter: 100 + 250 / 4; x halved
		AssertNear(new Vector2(0.6f * 162.5f * 0.5f, 0.8f * 162.5f), bounce(PhysicsHelper.BounceType.SimpleMass, new Vector2(0.6f, 0.8f), 0));
		// a strong impact turns the normal to the reflection of the hit
		AssertNear(new Vector2(0.6f, 0.8f) * (100 + 800 * 1.5f * (25f / 49f)), bounce(PhysicsHelper.BounceType.AdvancedMass, Vector2.up, 800));
	}

	static void AssertNear(Vector2 expected, Vector2 actual)
	{
		// Vectors match when their difference is shorter than 0.01; the failure message shows
		// both.
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void LevelTesterButtonsSetUpTheLevelAndToggleTheRebuild()
	{
		// Two Setup clicks give one cleanup and one setup in total. An auto update started and
		// stopped within 0.3 s adds neither during the following second.
		int setups = 0, cleanups = 0;
		EventManager.onGameSetup += () => setups++;
		EventManager.onGameCleanup += () => cleanups++;
		var tester = new GameObject("LevelTester").AddComponent<LevelTester>();
		EngineLoop.RunFrame();
		GUILayout.Click("Setup");
		EngineLoop.RunFrame();
		GUILayout.Click("Setup");
		EngineLoop.RunFrame();
		Assert.Equal((1, 1), (cleanups, setups));

		GUILayout.Click("Start AutoUpdate");
		EngineLoop.RunSeconds(0.3f);
		GUILayout.Click("Stop AutoUpdate");
		EngineLoop.RunSeconds(1f);
		Assert.Equal((1, 1), (cleanups, setups));
	}

	[Fact]
	public void SpawnRandomDropsCopiesAcrossTheScreenUpToItsMax()
	{
		var cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		// Spawns every 0.5 s up to a maximum of 3. There are two drops by 1.2 s and still only
		// three by 3.2 s, all at the spawner's y of 7 and at random x inside the main camera's
		// view.
		var spawner = new GameObject("Spawner").AddComponent<SpawnRandom>();
		spawner.transform.position = new Vector3(0, 7, 0);
		spawner.prefab = Scene.Prefab("Drop", typeof(SpriteRenderer));
		spawner.randomScreenX = true;
		spawner.interval = 0.5f;
		spawner.max = 3;
		EngineLoop.RunSeconds(1.2f);
		Assert.Equal(2, Object.FindObjectsOfType<SpriteRenderer>().Length);
		EngineLoop.RunSeconds(2f);
		var drops = Object.FindObjectsOfType<SpriteRenderer>();
		Assert.Equal(3, drops.Length);
		float xMin = cam.camera.ViewportToWorldPoint(Vector3.zero).x, xMax = cam.camera.ViewportToWorldPoint(Vector3.one).x;
		foreach (var drop in drops)
		{
			Assert.Equal(7f, drop.transform.position.y);
			Assert.InRange(drop.transform.position.x, xMin, xMax);
		}
		Assert.NotEqual(drops[0].transform.position.x, drops[1].transform.position.x);
	}

	[Fact]
	public void TestCoroutineLogsItsCallsOnceStoppedOrTwiceNot()
	{
		// Console output is captured in a StringWriter and restored in finally, so a failing
		// assert does not leave it redirected. Carriage returns are removed so the text compares
		// the same on any line ending.
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try
		{
			// With stop left at its default, the coroutine logs once in 2 s. With stop set to
			// false, a second object logs 1 and then 2.
			new GameObject("Stopped").AddComponent<TestCoroutine>();
			EngineLoop.RunSeconds(2f);
			Assert.Equal("TheCoroutine: 1\n", log.ToString().Replace("\r", ""));
			new GameObject("Twice").AddComponent<TestCoroutine>().stop = false;
			EngineLoop.RunSeconds(2f);
			Assert.Equal("TheCoroutine: 1\nTheCoroutine: 1\nTheCoroutine: 2\n", log.ToString().Replace("\r", ""));
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	[Fact]
	public void SimpleButtonPressesOnMouseDownThroughItsClickEvents()
	{
		GameObject go = null;
		SimpleButton button = null;
		SpriteRenderer fg = null;
		EngineLoop.LoadScene(() =>
		{
			go = Scene.Obj("SimpleButton", null, typeof(BoxCollider2D), typeof(ClickEvents));
			foreach (var name in new[] { "Lbl", "LblShd" })
				Child(go.transform, name, typeof(TextMesh), typeof(MeshRenderer));
			fg = Child(go.transform, "Fg", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			Child(go.transform, "Bg", typeof(SpriteRenderer));
			button = go.AddComponent<SimpleButton>();
			button.colorsEnabled = new ButtonColors();
		});
		int downs = 0, ups = 0;
		button.onBtnDown += () => downs++;
		button.onBtnUp += () => ups++;
		// Setting the text sizes the foreground to the label's width times 24, and the new
		// ButtonColors gives a cyan foreground.
		button.text = "PLAY";
		var label = go.transform.FindChild("Lbl");
		Assert.Equal(label.GetComponent<MeshRenderer>().bounds.size.x * 24, fg.transform.localScale.x, 4);
		Assert.Equal(Color.cyan, fg.color);

		// Mouse down raises onBtnDown and drops the foreground and label to y 0. Mouse up raises
		// onBtnUp and lifts the foreground back to the button's offset.
		go.SendMessage("OnMouseDown");
		Assert.Equal((1, 0f, 0f), (downs, fg.transform.localPosition.y, label.localPosition.y));
		go.SendMessage("OnMouseUp");
		Assert.Equal((1, button.offset), (ups, fg.transform.localPosition.y));

		// Once disabled, the button ignores mouse down and hides its label.
		button.enabled = false;
		go.SendMessage("OnMouseDown");
		Assert.Equal(1, downs);
		Assert.False(label.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void ChainMakerJoinsWhatItHitsAndPassesItselfOn()
	{
		var first = new GameObject("Link0", typeof(Rigidbody2D), typeof(BoxCollider2D));
		var maker = first.AddComponent<ChainMaker>();
		// Hinge, hinge limits and slider are all enabled, with a 5° limit, before the links touch.
		maker.addHinge = maker.useHingeLimits = maker.addSlider = true;
		maker.angleLimit = 5;
		var second = new GameObject("Link1", typeof(Rigidbody2D), typeof(BoxCollider2D));
		second.transform.position = new Vector3(0, -2, 0);
		second.transform.rotation = Quaternion.Euler(0, 0, 20);
		EngineLoop.RunFrame();
		// On the hit, the maker copies itself with these settings onto the second link and joins
		// it to the first with a hinge at the contact (0, -1). The second link's 20° turn gives
		// limits of 20 − 5 = 15 to 20 + 5 = 25.
		first.SendMessage("OnCollisionEnter2D", new Collision2D(second.collider2D, first.collider2D, new Vector2(0, -1), Vector2.up));

		var passed = second.GetComponent<ChainMaker>();
		Assert.True(passed.addHinge && passed.addSlider && passed.angleLimit == 5);
		var hinge = second.GetComponent<HingeJoint2D>();
		Assert.Same(first.rigidbody2D, hinge.connectedBody);
		AssertNear(new Vector2(0, -1), hinge.connectedAnchor);
		AssertNear(second.transform.InverseTransformPoint(new Vector3(0, -1, 0)), hinge.anchor);
		Assert.Equal(15f, hinge.limits.min, 3);
		Assert.Equal(25f, hinge.limits.max, 3);
		// The slider joint gets an angle of -180 and a maximum limit of 0.2.
		var slider = second.GetComponent<SliderJoint2D>();
		Assert.Equal(-180f, slider.angle, 3);
		Assert.Equal(0.2f, slider.limits.max);

		// When the second link hits the first back, no hinge is added to the first.
		second.SendMessage("OnCollisionEnter2D", new Collision2D(first.collider2D, second.collider2D, new Vector2(0, -1), Vector2.down));
		Assert.Null(first.GetComponent<HingeJoint2D>());
	}

	[Fact]
	public void LimitFallSpeedCapsTheFall()
	{
		var body = new GameObject("Body", typeof(Rigidbody2D), typeof(LimitFallSpeed)).rigidbody2D;
		// A fall of -150 is capped at -100 with x untouched. A fall of -50 is left alone, and
		// gravity makes it faster within the frame.
		body.velocity = new Vector2(1, -150);
		EngineLoop.RunFrame();
		Assert.Equal(new Vector2(1, -100), body.velocity);
		body.velocity = new Vector2(1, -50);
		EngineLoop.RunFrame();
		Assert.True(body.velocity.y < -50);
	}

	[Fact]
	public void AirtimeSlowsTimeAtTheApexOfAJump()
	{
		// Launched up at 5 with gravity scale 0.3, the body keeps normal time for the first 30
		// frames. Around the apex, time slows to 0.8 for 12 to 20 frames, and it is back at 1 by
		// frame 120.
		var body = new GameObject("Body", typeof(Rigidbody2D), typeof(Airtime)).rigidbody2D;
		body.gravityScale = 0.3f;
		body.velocity = new Vector2(0, 5);
		float slowest = 1;
		int slowFrames = 0;
		for (int i = 0; i < 120; i++)
		{
			EngineLoop.RunFrame();
			if (i < 30)
				Assert.Equal(1f, Time.timeScale);
			slowest = Mathf.Min(slowest, Time.timeScale);
			if (Time.timeScale < 1)
				slowFrames++;
		}
		Assert.Equal(0.8f, slowest);
		Assert.InRange(slowFrames, 12, 20);
		Assert.Equal(1f, Time.timeScale);
	}
}
