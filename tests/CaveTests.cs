/*
 * Tests of the cave in the static engine world: the constructor resets the world, most tests build
 * the scene and often start a run, then drive frames through EngineLoop before reading back walls,
 * colliders, surfaces, placed objects and pools. Results are read through Active<T>, because
 * recycled objects stay in the world deactivated rather than destroyed. Changes made outside a
 * frame (zone building, pickup requests) take effect at once. Changes wrapped in EngineLoop.Run,
 * LoadScene or GUILayout.Click are followed by RunFrame before the test looks. The last group puts
 * the mesh tools on objects of their own inside LoadScene, with materials taken from the built
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J2, J17-J22: the cave built from the level data as the camera rises, its colliders, surfaces, placed
// objects and pools, and the mesh tools on their own objects as the debug scenes held them.
public class CaveTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so World.Fresh runs before each one and no
	/// cave, pool or clock state carries over.
	/// </summary>
	public CaveTests()
	{
		World.Fresh();
	}

	// The menu, then a run started with Play.
	static void StartRun()
	{
		Scene.Build();
		World.StartRun();
		EngineLoop.RunFrames(1);
	}

	/// <summary>
	/// FindObjectsOfType also returns pooled objects that are parked inactive, so only those active
	/// in the hierarchy count as placed.
	/// </summary>
	static IEnumerable<T> Active<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy);
	}

	[Fact]
	public void MenuBuildsTheMenuLevelAheadOfTheRisingCamera()
	{
		Scene.Build();
		// Frames first, then forty seconds of game time, so the camera has risen well into the
		// menu level before the checks.
		EngineLoop.RunFrames(15);
		EngineLoop.RunSeconds(40);
		float camY = Scene.mainCamera.transform.position.y;
		Assert.True(camY > 10f);
		Assert.Same(Scene.levelDataMenu, Scene.zoneManager.levelData);
		// Walls must already reach at least 16 units above the camera, so the cave is built ahead
		// of the view.
		Assert.True(Active<Wall>().Max(w => w.top) >= camY + 16f);
		var menuLeft = Scene.levelDataMenu.zones[0].wallDataSides[0].wallDataLeft.wallFormula;
		// The left wall's x is the negated formula value at that height.
		Assert.Equal(-menuLeft.GetXPos(camY + 14.5f), Scene.zoneWallData.GetXLeft(camY + 14.5f), 3);
	}

	[Fact]
	public void RunWallsFollowTheirFormulasAndBlendIntoTheNextZone()
	{
		StartRun();
		Assert.Same(Scene.levelDataGame, Scene.zoneManager.levelData);
		var zone1 = Scene.levelDataGame.zones[0].wallDataSides[0];
		var zone2 = Scene.levelDataGame.zones[1].wallDataSides[0];
		// The left side negates the formula's x while the right side uses it as is, so one formula
		// shape serves either wall.
		Assert.Equal(-zone1.wallDataLeft.wallFormula.GetXPos(2.5f), Scene.zoneWallData.GetXLeft(2.5f), 4);
		Assert.Equal(zone1.wallDataRight.wallFormula.GetXPos(2.5f), Scene.zoneWallData.GetXRight(2.5f), 4);
		var leftWall = Active<Wall>().First(w => w.transform.parent == Scene.zone.wallManagerLeft.transform && w.bottom < 1f);
		var mesh = leftWall.GetComponent<MeshFilter>().mesh;
		// These expectations imply three vertices per edge point, the third lying on the edge, and
		// four edge points per unit: 81 points cover a 20-unit wall, and point 10 sits at 2.5 m,
		// so its edge vertex is index 10*3+2.
		Assert.Equal(3 * (20 * 4 + 1), mesh.vertexCount);
		Assert.Equal(Scene.zoneWallData.GetXLeft(2.5f), mesh.vertices[10 * 3 + 2].x, 4);

		// Building to 45 crosses the zone boundary at 40.
		Scene.zoneManager.OnBuildHeight(45f);
		// 1 unit into the second zone: a quarter of the way from the first zone's line to its own
		float blended = Mathf.Lerp(-zone1.wallDataLeft.wallFormula.GetXPos(41f), -zone2.wallDataLeft.wallFormula.GetXPos(41f), 0.25f);
		// A quarter blend one unit past 40 means the blend spans four units, so by 46 the second
		// zone's formula stands alone.
		Assert.Equal(blended, Scene.zoneWallData.GetXLeft(41f), 4);
		Assert.Equal(-zone2.wallDataLeft.wallFormula.GetXPos(46f), Scene.zoneWallData.GetXLeft(46f), 4);
	}

	[Fact]
	public void ZonesComeInLevelOrderTheLastRepeatsAndANewRunStartsOver()
	{
		StartRun();
		var tops = new List<int>();
		// The first zone's top at 40 is already reported during StartRun, so only later tops
		// arrive: zones of 40, 40 and 60 units. The fourth zone repeats the third's 60-unit span
		// up to 200.
		ZoneWallDataManager.onHeightIncrease += tops.Add;
		Scene.zoneManager.OnBuildHeight(200f);
		Assert.Equal(new[] { 80, 140, 200 }, tops.ToArray());
		// the third zone's Mud base repeats in the fourth
		Assert.Contains(Active<WallCollider>(), c => c.tag == "Mud" && c.yMin >= 140f);

		tops.Clear();
		// Firing start game again starts the cave over: the first top reported is 40 once more,
		// and no wall collider from the old run remains at 40 or above.
		EngineLoop.Run(EventManager.FireStartGame);
		EngineLoop.RunFrames(2);
		Assert.Equal(40, tops[0]);
		Assert.DoesNotContain(Active<WallCollider>(), c => c.yMin >= 40f);
	}

	[Fact]
	public void WallCollidersAreTaggedAndMaterialledByTheirSurface()
	{
		StartRun();
		var manager = Scene.zone.wallColliderManager;
		var materials = new Dictionary<string, PhysicsMaterial2D> { { "Rock", manager.pmRock }, { "Ice", manager.pmIce }, { "Mud", manager.pmMud }, { "Bounce", manager.pmBounce } };
		foreach (var c in Active<WallCollider>())
		{
			// Layer 10 is also the mask bit the raycasts below use, so they can hit only wall
			// colliders.
			Assert.Equal(10, c.gameObject.layer);
			Assert.Same(materials[c.tag], c.GetComponent<PolygonCollider2D>().sharedMaterial);
		}
		// the left Ice strip from 4 to 9 m: a tiled line just off the wall, and the collider under its centre
		var ice = Active<WallCollider>().Single(c => c.tag == "Ice");
		Assert.True(ice.isLeft && ice.yMin > 4f && ice.yMax < 9f);
		// The ray starts in the middle of the cave at 6.5 m, inside the 4 to 9 m strip, and
		// Physics2D.Raycast returns the nearest collider, which is the left wall's at that height.
		var hit = Physics2D.Raycast(new Vector2(0f, 6.5f), Vector2.left, 20f, 1 << 10);
		Assert.Equal("Ice", hit.collider.tag);
		var strip = Active<TiledLine>().Single(l => l.line[0].y > 4f && l.line[0].y < 5f);
		Assert.Equal(Scene.zoneWallData.GetXLeft(strip.line[0].y) + FpWallSurface.wallOffset, strip.line[0].x, 4);
		Assert.Equal(ice.yMin, strip.centerStart.y, 4);
		Assert.True(strip.GetComponentsInChildren<SpriteLine>().Length >= 3);
		Assert.Equal("Bounce", Physics2D.Raycast(new Vector2(0f, 13f), Vector2.right, 20f, 1 << 10).collider.tag);
	}

	[Fact]
	public void FillTracksPlaceHazardsRocksAndPlantsOnTheWalls()
	{
		StartRun();
		// Exact equality holds because the rock is expected to be placed at exactly 8 m.
		var rock = Active<RockPicker>().Single(r => r.transform.position.y == 8f);
		Assert.Equal(Scene.zoneWallData.GetXLeft(8f), rock.transform.position.x, 4);
		Vector2 normal;
		LineMath.SampleNormalOnLine(WallEdge(true), 8f, true, out normal);
		// DeltaAngle handles wrap-around, so 359 and -1 degrees compare as equal.
		Assert.Equal(0f, Mathf.DeltaAngle(Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg, rock.transform.eulerAngles.z), 2);
		Assert.NotNull(rock.GetComponentInChildren<RockDestroy>());

		var spike = Active<Spike>().Single();
		Assert.Equal(Scene.zoneWallData.GetXRight(12f), spike.transform.position.x, 4);
		Assert.NotNull(Active<ObstaclePlant>().Single().transform.parent.GetComponent<PlantPicker>());

		// pushing blower: push particles on, its wind reaches the right wall
		var blower = Active<WindBlower>().Single();
		Assert.True(blower.transform.FindChild("fx_push").gameObject.activeSelf);
		Assert.False(blower.transform.FindChild("fx_attract").gameObject.activeSelf);
		float across = Scene.zoneWallData.GetXRight(18f) - blower.transform.position.x;
		// The wind reach may fall one unit short of the right wall or pass it by up to two.
		Assert.InRange(blower.GetComponentInChildren<WindDistance>().distance, across - 1f, across + 2f);

		// the mine's chance ramps from 40 m and the spiker nest's from 60 m: none in the first zone
		Assert.Empty(Active<Mine>());
		// Building up to 200 m reaches heights where the mine and nest chances are above zero.
		Scene.zoneManager.OnBuildHeight(200f);
		Assert.Contains(Active<Mine>(), m => m.transform.position.y > 140f);
		Assert.Contains(Active<SpikerNest>(), n => n.transform.position.y > 140f);
		// deco 1.5 to 3.5 units outside a wall, as long as the deco pools last
		var deco = Active<SpriteRenderer>().Where(r => r.name.StartsWith("Deco")).ToList();
		// The count is exact, so it is fixed by the deco pool sizes and not by how far the cave is
		// built.
		Assert.Equal(24, deco.Count);
		foreach (var d in deco.Select(r => r.transform.position))
			Assert.True(d.x <= Scene.zoneWallData.GetXLeft(d.y) - 1.5f || d.x >= Scene.zoneWallData.GetXRight(d.y) + 1.5f);
	}

	[Fact]
	public void WallVerticesAskedFromTheCaveBottomFollowTheWallEdge()
	{
		StartRun();
		// The result is expected to start with one extra vertex, then every left-wall edge point
		// strictly between 0 and 3 m shifted by the 0.5 offset, then a closing vertex on the
		// formula line at 3 m.
		var verts = Scene.zoneWallData.GetWallVerticesInRange(true, 0f, 3f, 0.5f);
		var edge = WallEdge(true).Where(p => p.y > 0f && p.y < 3f).Select(p => p + new Vector2(0.5f, 0f)).ToList();
		// Skip(1) and Take(Count - 2) drop the two end vertices, leaving only the edge points for
		// comparison.
		Assert.Equal(edge, verts.Skip(1).Take(verts.Count - 2));
		Assert.Equal(new Vector2(Scene.zoneWallData.GetXLeft(3f) + 0.5f, 3f), verts.Last());
	}

	[Fact]
	public void LineMathSamplesTheNormalOfATwoPointLine()
	{
		var line = new[] { new Vector2(0f, 0f), new Vector2(0f, 2f) };
		Vector2 normal;
		Assert.True(LineMath.SampleNormalOnLine(line, 1f, false, out normal));
		// For a line running straight up with the left flag false, the normal points toward
		// negative x.
		Assert.Equal(Vector2.left, normal);
	}

	static List<Vector2> WallEdge(bool left)
	{
		// Each side's walls are put in height order, so their edge points join into one continuous
		// edge from the bottom up.
		var walls = (left ? Scene.zone.wallManagerLeft : Scene.zone.wallManagerRight).GetComponentsInChildren<Wall>();
		return walls.OrderBy(w => w.bottom).SelectMany(w => w.edgePoints).ToList();
	}

	[Fact]
	public void PickupSetsAndManualPickupsPlaceActivatedPickups()
	{
		StartRun();
		var pickups = Active<PickupModel>().ToList();
		// a row of 3 to 5 gummies around 5 m and a double gummy centred at 15 m
		Assert.InRange(pickups.Count(p => p.transform.position.y < 10f), 3, 5);
		// The double gummy is expected at exactly 15 m, centred between the walls.
		var two = pickups.Single(p => p.transform.position.y == 15f);
		Assert.Equal(PickupType.GummyTwo, two.pickupType);
		Assert.Equal(Scene.zoneWallData.GetXCenter(15f), two.transform.position.x, 4);
		Assert.Same(two.sprtGummyTwo, two.pickupSprite.sprite);

		// The manual placement runs inside the loop, and one frame follows before the pickup is
		// read.
		EngineLoop.Run(() => Scene.zone.pickupsTrack.PlacePickupManually(PickupType.XpA, new Vector2(1f, 3f)));
		EngineLoop.RunFrame();
		var xp = Active<PickupModel>().Single(p => p.pickupType == PickupType.XpA);
		Assert.Equal(new Vector3(1f, 3f, 0f), xp.transform.position);
		Assert.Same(xp.sprtXpA, xp.pickupSprite.sprite);

		// with the pool used up a manual pickup is skipped
		for (int i = 0; i < 60; i++)
			Scene.zone.pickupsTrack.PlacePickupManually(PickupType.GummyOne, new Vector2(0f, 5f));
		// The active pickups stop at 40 however many more are requested, so the pickup pool holds
		// 40 and further requests are dropped.
		Assert.Equal(40, Active<PickupModel>().Count());
	}

	[Fact]
	public void ObjectsBelowTheFrustumGoBackToTheirPoolsAndAreHandedOutAgain()
	{
		StartRun();
		var firstLeft = Active<Wall>().Single(w => w.transform.parent == Scene.zone.wallManagerLeft.transform && w.bottom < 1f);
		var iceCollider = Active<WallCollider>().Single(c => c.tag == "Ice");
		var rock = Active<RockPicker>().Single(r => r.transform.position.y == 8f);
		var strip = Active<TiledLine>().First(l => l.line[0].y < 10f);
		var recycled = new HashSet<Recyclable>();
		// A HashSet counts each watched object once, even if its recycle event fires more than
		// once.
		foreach (var c in new Component[] { firstLeft, iceCollider, rock, strip })
			c.GetComponent<Recyclable>().recycleEvent += r => recycled.Add(r);
		var frustum = Scene.mainCamera.GetComponent<Frustum2D>();
		// Moving the camera's follow target to 40 m raises the frustum past the cave bottom, so
		// the lowest wall, the Ice collider, the rock and the strip fall below it and are
		// recycled.
		Scene.mainCamera.GetComponent<SmoothFollowCamera>().followTarget.position = new Vector3(0f, 40f, -10f);
		EngineLoop.RunFrames(10);
		Assert.Equal(4, recycled.Count);
		// One unit of slack below the frustum's bottom is allowed.
		Assert.True(Active<Wall>().All(w => w.top >= frustum.yMin - 1f));

		// the wall pool hands the recycled wall out again for the walls built higher up
		Scene.zoneManager.OnBuildHeight(100f);
		// The same wall object is active again and placed at 40 m or higher, showing that the pool
		// hands it out again instead of creating a new one.
		Assert.True(firstLeft.gameObject.activeSelf);
		Assert.True(firstLeft.bottom >= 40f);
	}

	[Fact]
	public void CleanupAndInvisibilityRecycle()
	{
		StartRun();
		var pickup = Active<PickupModel>().First();
		pickup.gameObject.AddComponent<RecycleInvisble>();
		// The component is added first, so its reaction to the invisibility message is what
		// deactivates the pickup.
		EngineLoop.Run(() => pickup.SendMessage("OnBecameInvisible"));
		Assert.False(pickup.gameObject.activeSelf);

		EngineLoop.Run(EventManager.FireGameCleanup);
		Assert.Empty(Active<Wall>());
		Assert.Empty(Active<WallCollider>());
		Assert.Empty(Active<TiledLine>());
		Assert.Empty(Active<RockPicker>());
		Assert.Empty(Active<PickupModel>());
		// After cleanup the wall data answers -1 for a height it covered before.
		Assert.Equal(-1f, Scene.zoneWallData.GetXLeft(10f));
	}

	// J21: the mesh tools on their own objects, as the debug scenes held them (the scene gives the materials).
	[Fact]
	public void GridSpriteTesterMeshesTheSpritesTextureRectAndTheShadowCopiesIt()
	{
		Scene.Build();
		SpriteRenderer source = null;
		GridSpriteTester tester = null;
		SpriteShadow shadow = null;
		EngineLoop.LoadScene(() =>
		{
			tester = new GameObject("GridSprite").AddComponent<GridSpriteTester>();
			tester.widthSegments = 2;
			tester.heightSegments = 3;
			source = Scene.Obj("Source", tester.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			// The rect covers the right half of a 128-pixel-wide texture, so u runs from 0.5 to 1;
			// 64 pixels at the default 100 pixels per unit make the mesh 0.64 units wide.
			source.sprite = UnityEngine.Sprite.Create(Scene.Tex("atlas", 128, 64), new Rect(64, 0, 64, 64), new Vector2(0.5f, 0.5f));
			source.sharedMaterial = MaterialManager.inst.spritesDefault;
			tester.spriteRenderer = source;
			shadow = Scene.Obj("Shadow", tester.transform).AddComponent<SpriteShadow>();
			shadow.generatedSprite = tester.GetComponent<GeneratedSprite>();
			shadow.color = Color.black;
		});
		EngineLoop.RunFrame();
		var mesh = tester.GetComponent<MeshFilter>().mesh;
		// Two width segments and three height segments give a grid of 3 by 4 vertices.
		Assert.Equal(3 * 4, mesh.vertexCount);
		Assert.Equal(0.5f, mesh.uv.Min(uv => uv.x), 4);
		Assert.Equal(1f, mesh.uv.Max(uv => uv.x), 4);
		Assert.Equal(0.64f, mesh.bounds.size.x, 4);
		// Unity's equality operator reports a destroyed object as null, so this checks that the
		// source renderer was destroyed.
		Assert.True(source == null);

		Assert.Equal(mesh.vertices, shadow.GetComponent<MeshFilter>().mesh.vertices);
		Assert.Equal(-1, shadow.GetComponent<MeshRenderer>().sortingOrder);
		Assert.Equal(Color.black, shadow.GetComponent<MeshRenderer>().material.color);
		// Vector3.one minus Vector3.forward is (1, 1, 0), so the shadow sits one unit right and
		// one unit up at the same depth.
		Assert.Equal(tester.transform.position + Vector3.one - Vector3.forward, shadow.transform.position);
	}

	[Fact]
	public void TheShadowFollowsItsRegeneratedSpriteWhileEnabled()
	{
		Scene.Build();
		GridSpriteTester tester = null;
		SpriteShadow shadow = null;
		EngineLoop.LoadScene(() =>
		{
			tester = new GameObject("GridSprite").AddComponent<GridSpriteTester>();
			var source = Scene.Obj("Source", tester.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			source.sprite = Scene.Sprite("sprite");
			source.sharedMaterial = MaterialManager.inst.spritesDefault;
			tester.spriteRenderer = source;
			shadow = Scene.Obj("Shadow", tester.transform).AddComponent<SpriteShadow>();
			shadow.generatedSprite = tester.GetComponent<GeneratedSprite>();
		});
		EngineLoop.RunFrame();
		var sprite = tester.GetComponent<GeneratedSprite>();
		// Each toggle flips isDynamic and applies it, then returns the mesh the sprite shows
		// afterwards; the checks below rely on that mesh being a new object each time.
		Func<Mesh> toggleDynamic = () =>
		{
			EngineLoop.Run(() => { sprite.data.isDynamic = !sprite.data.isDynamic; sprite.ApplyDataChanges(); });
			return sprite.GetComponent<MeshFilter>().sharedMesh;
		};
		Assert.Same(toggleDynamic(), shadow.GetComponent<MeshFilter>().sharedMesh);
		// Following the new mesh must reuse the shadow's single filter and renderer rather than
		// add more.
		Assert.Single(shadow.GetComponents<MeshFilter>());
		Assert.Single(shadow.GetComponents<MeshRenderer>());

		// a disabled shadow is left as it was, and follows again once enabled
		EngineLoop.Run(() => shadow.enabled = false);
		// While the shadow is disabled it keeps its old mesh.
		Assert.NotSame(toggleDynamic(), shadow.GetComponent<MeshFilter>().sharedMesh);
		EngineLoop.Run(() => shadow.enabled = true);
		Assert.Same(toggleDynamic(), shadow.GetComponent<MeshFilter>().sharedMesh);
	}

	[Fact]
	public void SurfaceStripPartsShowTheirOwnTexturesAndLeaveTheSharedMaterialAsItWas()
	{
		StartRun();
		var parts = Active<SpriteLine>().Select(l => l.GetComponent<GeneratedSprite>()).ToList();
		// The strip parts use more than one texture.
		Assert.True(parts.Select(p => p.data.texture).Distinct().Count() > 1);
		foreach (var part in parts)
			Assert.Same(part.data.texture, part.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
		// Each part shows its own texture, yet the shared default material keeps a null main
		// texture.
		Assert.Null(MaterialManager.inst.spritesDefault.mainTexture);
	}

	[Fact]
	public void WallTesterRegeneratesItsWallFromTheFormula()
	{
		Scene.Build();
		var wallData = Scene.Wall(3f, 0.05f, WallType.Rock);
		EngineLoop.LoadScene(() =>
		{
			// The tester's object carries a Recyclable and a Wall, which the tester drives.
			var tester = new GameObject("WallTest", typeof(Recyclable), typeof(Wall)).AddComponent<WallTester>();
			tester.wall = tester.GetComponent<Wall>();
			tester.wallData = wallData;
		});
		EngineLoop.RunFrames(2);
		var wall = UnityEngine.Object.FindObjectsOfType<WallTester>().Single().wall;
		// A 10-unit wall gives 41 edge points at four per unit; point 30 lies at 7.5 m, and its
		// edge vertex is index 30*3+2.
		Assert.Equal(3 * (10 * 4 + 1), wall.GetComponent<MeshFilter>().mesh.vertexCount);
		Assert.Equal(-wallData.wallFormula.GetXPos(7.5f), wall.edgePoints[30].x, 4);
		Assert.Equal(wall.edgePoints[30].x, wall.GetComponent<MeshFilter>().mesh.vertices[30 * 3 + 2].x, 4);
	}

	[Fact]
	public void TiledLineTesterStretchesCapsAndCentresAlongItsHandlesByTheGuiButtons()
	{
		Scene.Build();
		GameObject go = null;
		EngineLoop.LoadScene(() =>
		{
			go = new GameObject("TiledLineTest");
			var pool = go.AddComponent<TiledLinePool>();
			Scene.Obj("Source", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sharedMaterial = MaterialManager.inst.spritesDefault;
			// Each 100 by 32 pixel sprite is 1 by 0.32 units at 100 pixels per unit. A line from
			// -5 to 5 therefore takes two 1-unit caps and 8 centres, with the centres spanning -4
			// to 4.
			pool.sprtLeft = Scene.Sprite("left", 100, 32);
			pool.sprtCenter = Scene.Sprite("centre", 100, 32);
			pool.sprtRight = Scene.Sprite("right", 100, 32);
			pool.sprtLeftPool = new RecyclablePrefab { count = 3 };
			pool.sprtRightPool = new RecyclablePrefab { count = 3 };
			pool.sprtCenterPool = new RecyclablePrefab { count = 12 };
			go.AddComponent<TiledLineTester>().recyclablePrefab = Scene.Pool(Scene.Prefab("TiledLine", typeof(TiledLine), typeof(Recyclable)), go.transform, 1);
		});
		EngineLoop.RunFrames(2);
		var tiled = go.GetComponentInChildren<TiledLine>();
		Assert.False(tiled.isGenerated);

		// A click takes effect only on the next frame, so a frame follows each click.
		GUILayout.Click("Generate");
		EngineLoop.RunFrame();
		// 10 units: two 1-unit caps and 8 centres, the strip's lower edge on the line (left anchor)
		var parts = tiled.GetComponentsInChildren<SpriteLine>();
		Assert.Equal(10, parts.Length);
		Assert.Equal(-4f, tiled.centerStart.x, 3);
		Assert.Equal(4f, tiled.centerEnd.x, 3);
		var left = parts.Select(p => p.GetComponent<MeshFilter>().mesh).Single(m => m.vertices[0].x < -4.9f);
		Assert.Equal(new Vector3(-5f, 0f, 0f), left.vertices[0]);
		Assert.Equal(0.32f, (left.vertices[1] - left.vertices[0]).magnitude, 4);

		GUILayout.Click("Clear");
		EngineLoop.RunFrame();
		Assert.False(tiled.isGenerated);
		// Clearing marks the line as not generated, and two parts remain.
		Assert.Equal(2, tiled.GetComponentsInChildren<SpriteLine>().Length);

		GUILayout.Click("Generate");
		EngineLoop.RunFrame();
		// A toggle button's label carries the current state in brackets, so the label clicked must
		// match the state before the click.
		GUILayout.Click("ToggleDynamic [static]");
		EngineLoop.RunFrames(30);
		Assert.True(tiled.isDynamic);
		var end = go.GetComponentsInChildren<Transform>().Single(t => t.name == "Handle 01");
		// While the sine is on, the end handle's height follows sin(5 + Time.time), and the line's
		// second point tracks the handle.
		Assert.Equal(Mathf.Sin(5f + Time.time), end.position.y, 4);
		Assert.Equal(end.position.y, tiled.line[1].y, 4);

		GUILayout.Click("ToggleSinus [enabled]");
		EngineLoop.RunFrame();
		float y = end.position.y;
		EngineLoop.RunFrames(10);
		// Exact equality after ten more frames shows the handle stopped moving once the sine was
		// switched off.
		Assert.Equal(y, end.position.y);
	}
}
