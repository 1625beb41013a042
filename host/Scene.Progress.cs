/*
 * Builds the progression side of the game: upgrade prices, durations and texts, the score and
 * height HUD with its bubbles, the mission groups and cards, the result, Upgrades and Missions
 * screens, and the shortcut with the tutorial hand. Progress calls its steps in a fixed order and
 * Shortcut comes last, because it reads player, logicObject and growPlants, which the player part
 * may already have filled. Shared statics such as managers, hud, uiRoot, screens, screenManager
 * and screenMainMenu must already exist. ResultWidgets also needs a Result screen that has a
 * BtnPlay child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Score, result, xp and levels, missions, upgrades, the shortcut and the tutorial hand: the managers with
// their data, the HUD and result widgets, the Upgrades and Missions screens and the shortcut in the cave.
public static partial class Scene
{
	public static MissionManager missionManager;
	public static UIMissionManager uiMissionManager;
	public static GameObject fastStartBottom;
	public static GameObject fastStartTop;
	public static TutorialHand tutorialHand;

	static partial void Progress()
	{
		// Without the player part, a bare Player object is created so later steps have a transform
		// to target; it carries no Player component, so Shortcut's GetComponent<Player>() then
		// yields null.
		if (player == null)
			player = Obj("Player").transform;
		UpgradeData();
		Score();
		MissionData();
		ResultWidgets();
		UpgradesScreen();
		var missionsScreen = AddScreen(ScreenType.Missions);
		missionsScreen.transform.SetParent(screenManager.transform, false);
		Button(missionsScreen.transform, "BtnBack", screenManager, "ShowScreen", ScreenType.MainMenu);
		Button(screenMainMenu.transform, "BtnUpgrades", screenManager, "ShowScreen", ScreenType.Upgrades);
		Button(screenMainMenu.transform, "BtnMissions", screenManager, "ShowScreen", ScreenType.Missions);
		Shortcut();
	}

	// UpgradeManager's inspector data: a price per level (0..2) for each type, the shortcut's levels, the
	// powerup durations (locked, then UpgradeTime levels 0..3), the jelly wall's slow-down per level, the
	// icons, and the text assets (2 title lines, 4 description lines per type, in UpgradeType order).
	static void UpgradeData()
	{
		var upgrades = Obj("UpgradeManager", managers).AddComponent<UpgradeManager>();
		// Ten slots, one per UpgradeType: index i maps to type i + 1, so slot 0 holds type 1's
		// price and its sprite named "icon" plus that enum name.
		upgrades.upgradeCosts = new UpgradePrice[10];
		upgrades.icons = new Sprite[10];
		for (int i = 0; i < 10; i++)
		{
			// Every type gets the same three prices: level 0 costs 100, level 1 costs 250 and
			// level 2 costs 500.
			upgrades.upgradeCosts[i] = new UpgradePrice { price = new[] { 100, 250, 500 } };
			upgrades.icons[i] = Sprite("icon" + (UpgradeType)(i + 1));
		}
		// Five shortcut levels, each pairing a cost with a height; the first is free and reaches
		// height 25, the last costs 1500 for height 250.
		upgrades.fastStartData = new[]
		{
			new FastStartData { cost = 0, height = 25 },
			new FastStartData { cost = 200, height = 50 },
			new FastStartData { cost = 400, height = 100 },
			new FastStartData { cost = 800, height = 150 },
			new FastStartData { cost = 1500, height = 250 },
		};
		// Worked example: UpgradeTime level 2 is index 3, which is 8 s and matches the "powerups
		// last 8 s" description line.
		upgrades.durations = new[] { 5f, 6f, 7f, 8f, 10f };
		// Four values for jelly-wall levels 0..3; level 3 gives 1 s, as its description says.
		upgrades.slowDownTimes = new[] { 0.6f, 0.7f, 0.8f, 1f };
		// The TextAsset is built from 20 joined lines, a name and a tagline per type. Inserting or
		// dropping a line shifts the text of every type after it.
		upgrades.txtUpgradeTitles = new TextAsset(string.Join("\n",
			"SHIELD", "destroys hazards",
			"SHORTCUT", "skip the first metres",
			"MAGNET", "pulls in gummies",
			"LUCK", "bigger gummies",
			"JELLY WALL", "slows the plants",
			"FRIENDS", "gift your friends",
			"STICKY", "stick to any wall",
			"POWER TIME", "longer powerups",
			"SUPER", "all powerups at once",
			"SMART GUMMY", "xp from gummies"));
		upgrades.txtUpgradeDescriptions = new TextAsset(string.Join("\n",
			"shield takes 1 hit", "shield takes 2 hits", "shield takes 3 hits", "shield takes 4 hits",
			"shortcut", "shortcut", "shortcut", "shortcut",
			"small magnet", "medium magnet", "big magnet", "huge magnet",
			"5% bigger gummies", "10% bigger gummies", "+5% five-gummies", "+10% five-gummies",
			"plants slowed 0.6 s", "plants slowed 0.7 s", "plants slowed 0.8 s", "plants slowed 1 s",
			"friends get 1 gummy", "friends get 2 gummy", "friends get 5 gummy", "friends get 10 gummy",
			"stick bonus 1", "stick bonus 2", "stick bonus 3", "stick bonus 5",
			"powerups last 6 s", "powerups last 7 s", "powerups last 8 s", "powerups last 10 s",
			"super", "super", "super", "super lasts 5 s longer",
			"10% xp per gummy", "20% xp per gummy", "30% xp per gummy", "50% xp per gummy"));
		Obj("ScoreEventListener", managers, typeof(ScoreEventListener));
		Obj("SmartGummyUpgrade", managers, typeof(SmartGummyUpgrade));
	}

	// The score bubbles that follow the height and the pickups, their controllers, and the HUD's score,
	// xp, gummy and height widgets.
	static void Score()
	{
		// The UI camera and root are looked up once and handed to both bubble movement components.
		var uiCam = uiCamera.GetComponent<UICamera>();
		var root = uiRoot.GetComponent<UIRoot>();

		var height = Obj("HeightScoreController", managers).AddComponent<HeightScoreController>();
		// The bubble's combo particles go under the new HeightFx object, not under the bubble on
		// the HUD.
		height.scoreInfo = ScoreBubble("HeightScoreInfo", Obj("HeightFx"));
		height.scoreInfoMovementHeight = height.scoreInfo.gameObject.AddComponent<ScoreInfoMovementHeight>();
		height.scoreInfoMovementHeight.uiCamera = uiCam;
		height.scoreInfoMovementHeight.uiRoot = root;

		var pickup = Obj("PickupScoreController", managers).AddComponent<PickupScoreController>();
		var pickupFx = Obj("PickupFx");
		pickup.scoreInfo = ScoreBubble("PickupScoreInfo", pickupFx);
		pickup.scoreInfoMovementPickup = pickup.scoreInfo.gameObject.AddComponent<ScoreInfoMovementPickup>();
		pickup.scoreInfoMovementPickup.uiCamera = uiCam;
		pickup.scoreInfoMovementPickup.uiRoot = root;
		// The pickup bubble follows the player transform, one reason Progress makes sure player
		// exists first.
		pickup.scoreInfoMovementPickup.target = player;
		pickup.scoreInfoMovementPickup.tFx = pickupFx.transform;

		var score = Hiding("Score", hud).AddComponent<UIScore>();
		var container = Obj("Container", score.transform);
		score.lblScore = Label(container.transform, "LblScore", "0");
		score.sprtBgA = Obj("BgA", container.transform).AddComponent<UI2DSprite>();
		score.sprtBgB = Obj("BgB", container.transform).AddComponent<UI2DSprite>();
		score.addScoreLabels = new AddScoreLabel[3];
		for (int i = 0; i < 3; i++)
			score.addScoreLabels[i] = Obj("AddScore" + i, score.transform, typeof(UILabel)).AddComponent<AddScoreLabel>();
		// Chained assignment gives A and B the same colour, once for the ordinary result and once
		// for a new highscore.
		score.resultColorA = score.resultColorB = new Color(0.2f, 0.6f, 1f);
		score.highscoreColorA = score.highscoreColorB = new Color(1f, 0.56f, 0.13f);

		var heightResult = Hiding("HeightResult", hud).AddComponent<UIHeightResult>();
		container = Obj("Container", heightResult.transform);
		heightResult.lblScore = Label(container.transform, "LblHeight");
		heightResult.sprtBgA = Obj("BgA", container.transform).AddComponent<UI2DSprite>();
		heightResult.sprtBgB = Obj("BgB", container.transform).AddComponent<UI2DSprite>();
		// Color is a struct, so these are copies taken now; later changes to score's colours do
		// not reach this widget.
		heightResult.resultColorA = heightResult.resultColorB = score.resultColorA;
		heightResult.highscoreColorA = heightResult.highscoreColorB = score.highscoreColorA;

		var xp = Hiding("XpCollected", hud);
		Flashing(Obj("Container", xp.transform).transform, "LblXp");
		xp.AddComponent<XpCollected>();

		var gummy = Hiding("GummyAmount", hud);
		container = Obj("GummyContainer", gummy.transform);
		Flashing(container.transform, "LblGummy");
		Obj("GummyEyeOpen", container.transform, typeof(UI2DSprite));
		Obj("GummyEyeClosed", container.transform, typeof(UI2DSprite));
		gummy.AddComponent<GummyAmount>();

		// Unlike the other widgets, CurrentHeight is not made with Hiding, so it has no slide
		// tween or UIHider. Its dotted line is a scene-root sprite with no parent, placed in the
		// world rather than on the HUD.
		var current = Obj("CurrentHeight", hud).AddComponent<CurrentHeight>();
		current.lblHeight = Label(current.transform, "LblHeight");
		current.sprtBg = Obj("Bg", current.transform).AddComponent<UI2DSprite>();
		current.tDottedLine = Obj("DottedLine", null, typeof(SpriteRenderer)).transform;

		var bar = Hiding("XpBar", hud);
		container = Obj("Container", bar.transform);
		Label(container.transform, "LblLvl");
		Label(container.transform, "LblProgress");
		Obj("FillBar", container.transform, typeof(UI2DSprite));
		bar.AddComponent<UIXpBar>();
	}

	/// <summary>
	/// Builds a bubble on the HUD with a background, a base and a multiplier label, and four
	/// background sprites. Its three combo particle systems are parented under the given fx object
	/// rather than the bubble itself.
	/// </summary>
	static ScoreInfo ScoreBubble(string name, GameObject fx)
	{
		var info = Obj(name, hud).AddComponent<ScoreInfo>();
		Obj("Bg", info.transform, typeof(UI2DSprite));
		info.baseScoreLabel = Label(info.transform, "LblBase");
		info.multLable = Label(info.transform, "LblMult");
		info.sprtBgBase = Sprite("bubble");
		info.sprtBgThree = Sprite("bubble3");
		info.sprtBgFour = Sprite("bubble4");
		info.sprtBgMore = Sprite("bubbleMore");
		info.psComboA = Obj("ComboA", fx.transform).AddComponent<ParticleSystem>();
		info.psComboB = Obj("ComboB", fx.transform).AddComponent<ParticleSystem>();
		info.psComboC = Obj("ComboC", fx.transform).AddComponent<ParticleSystem>();
		return info;
	}

	// A widget that slides in and out: its tween's end calls UIHider.OnTweenFinished, as the inspector wired it.
	static GameObject Hiding(string name, Transform parent)
	{
		var go = Obj(name, parent);
		var tween = go.AddComponent<TweenPosition>();
		// The tween runs from 200 units above down to the local origin in 0.3 s. It starts
		// disabled, so nothing slides until it is played.
		tween.from = new Vector3(0, 200, 0);
		tween.to = Vector3.zero;
		tween.duration = 0.3f;
		tween.enabled = false;
		var hider = go.AddComponent<UIHider>();
		// The finish handler is bound by method name, so UIHider must keep a method called
		// OnTweenFinished.
		tween.onFinished.Add(new EventDelegate(hider, "OnTweenFinished"));
		return go;
	}

	/// <summary>
	/// Makes a label that starts at "0", with a TweenScale from 1.3x down to 1x over 0.3 s; unlike
	/// Hiding's tween, this one is not disabled.
	/// </summary>
	static UILabel Flashing(Transform parent, string name)
	{
		var label = Label(parent, name, "0");
		var flash = label.gameObject.AddComponent<TweenScale>();
		flash.from = Vector3.one * 1.3f;
		flash.to = Vector3.one;
		flash.duration = 0.3f;
		return label;
	}

	// MissionManager's groups (the Mission objects with their conditions) and the mission cards: three
	// shown and three in reserve for the swap on the result screen.
	static void MissionData()
	{
		missionManager = Obj("MissionManager", managers).AddComponent<MissionManager>();
		var t = missionManager.transform;
		// Reflection gives every public MissionGroup field on MissionManager a fresh group with an
		// empty list, so the Add calls below never meet null and a newly added group field is
		// filled without editing this code.
		foreach (var f in typeof(MissionManager).GetFields())
			if (f.FieldType == typeof(MissionGroup))
				f.SetValue(missionManager, new MissionGroup { missions = new List<Mission>() });
		// Score group: 50 xp for reaching 100 points, then 100 xp for 300.
		missionManager.missionGroupScore.missions.Add(NewMission(t, 50, go => go.AddComponent<MissionConditionScore>().score = 100));
		missionManager.missionGroupScore.missions.Add(NewMission(t, 100, go => go.AddComponent<MissionConditionScore>().score = 300));
		// Both conditions go on the same mission object: no pickup up to height 10, plus one
		// special jump of type 1.
		missionManager.missionGroupJumpsHeight.missions.Add(NewMission(t, 100, go =>
		{
			go.AddComponent<MissionConditionNoPickup>().targetHeight = 10;
			var jump = go.AddComponent<MissionConditionSpecialJump>();
			jump.type = 1;
			jump.amount = 1;
		}));
		missionManager.missionGroupNoPick.missions.Add(NewMission(t, 50, go => go.AddComponent<MissionConditionNoPickup>().targetHeight = 20));
		missionManager.missionGroupPowerup.missions.Add(NewMission(t, 50, go => go.AddComponent<MissionConditionPowerups>().amount = 1));
		missionManager.missionGroupPowerup.missions.Add(NewMission(t, 100, go => go.AddComponent<MissionConditionPowerups>().amount = 3));
		missionManager.missionGroupSpecialJump.missions.Add(NewMission(t, 50, go =>
		{
			var jump = go.AddComponent<MissionConditionSpecialJump>();
			jump.type = 2;
			jump.amount = 2;
		}));
		missionManager.missionGroupStickTo.missions.Add(NewMission(t, 75, go => go.AddComponent<MissionConditionStickToMud>()));
		missionManager.missionGroupStickTo.missions.Add(NewMission(t, 75, go => go.AddComponent<MissionConditionStickToIce>()));
		// Only these two groups get a startLevel, 2 for magnet pickups and 1 for shield kills;
		// every other group keeps its default.
		missionManager.missionGroupMagnetPickup.startLevel = 2;
		missionManager.missionGroupMagnetPickup.missions.Add(NewMission(t, 75, go => go.AddComponent<MissionConditionMagnetPickup>().amount = 10));
		missionManager.missionGroupShieldKill.startLevel = 1;
		missionManager.missionGroupShieldKill.missions.Add(NewMission(t, 75, go => go.AddComponent<MissionConditionShieldKill>().amount = 1));
		missionManager.missionGroupShieldKill.missions.Add(NewMission(t, 150, go => go.AddComponent<MissionConditionShieldKill>().amount = 3));

		uiMissionManager = Obj("Missions", hud).AddComponent<UIMissionManager>();
		uiMissionManager.offsetBase = -60;
		uiMissionManager.offsetInterval = -110;
		uiMissionManager.resultOffset = -380;
		uiMissionManager.uiMissions = new UIMission[3];
		uiMissionManager.uiMissionsReserve = new UIMission[3];
		// Six cards are made: i 0..2 fill uiMissions and i 3..5 fill uiMissionsReserve at i % 3,
		// so card 4 becomes reserve slot 1.
		for (int i = 0; i < 6; i++)
		{
			var card = Obj("Mission" + i, uiMissionManager.transform, typeof(UIWidget));
			Label(card.transform, "LblXp");
			Label(card.transform, "LblInfo");
			Obj("Checkmark", card.transform, typeof(UI2DSprite));
			Obj("SprtFill", card.transform, typeof(UI2DSprite));
			(i < 3 ? uiMissionManager.uiMissions : uiMissionManager.uiMissionsReserve)[i % 3] = card.AddComponent<UIMission>();
		}
		missionManager.uiMissionManager = uiMissionManager;
	}

	static Mission NewMission(Transform parent, int xp, Action<GameObject> conditions)
	{
		// The name uses the child count before the new child is added, so the first mission is
		// "Mission0", the next "Mission1", and so on.
		var go = Obj("Mission" + parent.childCount, parent);
		var mission = go.AddComponent<Mission>();
		mission.xp = xp;
		// Conditions are added to the mission's own object after xp is set, so a mission with
		// several conditions holds them all side by side.
		conditions(go);
		return mission;
	}

	// The result screen's widgets: record infos, the level-up popup, the buttons (Play among them) and the tip.
	static void ResultWidgets()
	{
		// The Result screen must already be in screens; if it has no BtnPlay child, FindChild
		// returns null and the SetParent below throws.
		var result = screens[ScreenType.Result].transform;
		foreach (var isHighscore in new[] { true, false })
		{
			var info = Hiding(isHighscore ? "HighscoreInfo" : "HeightInfo", result);
			Label(Obj("Container", info.transform).transform, "LblInfo");
			info.AddComponent<UIScoreInfo>().isHighscore = isHighscore;
		}

		var levelUp = Hiding("ResultUpgrade", result);
		Label(Obj("Container", levelUp.transform).transform, "LblLevelUp", "LEVEL UP!");
		Obj("LevelUpFx", levelUp.transform, typeof(ParticleSystem));
		levelUp.AddComponent<UIResultUpgrade>();

		var buttons = Obj("ResultButtons", result);
		var container = Obj("Container", buttons.transform).transform;
		// The existing Play button is moved into the new container, so it sits with the Upgrades
		// and Missions buttons.
		result.FindChild("BtnPlay").SetParent(container, false);
		var btnUpgrades = Button(container, "BtnUpgrades", screenManager, "ShowScreen", ScreenType.Upgrades);
		Button(container, "BtnMissions", screenManager, "ShowScreen", ScreenType.Missions);
		buttons.AddComponent<UIResultButtons>().btnUpgrades = btnUpgrades;

		Obj("EndgameTip", result, typeof(UILabel)).AddComponent<UIEndgameTip>().tips = new[]
		{
			"tap the jelly while flying to collect your points at once",
			"buy upgrades with your gummies",
			"complete missions to level up and unlock new upgrades",
		};
	}

	// ScreenUpgrades: the ten upgrade buttons, the info container with title, icon, four level lines and the
	// buy button, the "new" label and the buy particles.
	static void UpgradesScreen()
	{
		var screen = AddScreen(ScreenType.Upgrades);
		screen.transform.SetParent(screenManager.transform, false);
		var info = Obj("InfoContainer", screen.transform).transform;
		Obj("IconParent", info);
		Label(info, "LblBaseInfo", "select an upgrade");
		Label(info, "LblUpgradeTitle");
		// A button with no target or handler; ScreenUpgrades drives it.
		Button(info, "BtnUpgrade", null, null);
		for (int i = 0; i < 4; i++)
			Obj("UpgradeEntry" + i, info, typeof(UILabel), typeof(UpgradeEntry));
		Label(screen.transform, "LblNew", "NEW");
		var icons = new GameObject[10];
		// The loop counts 1..10 so (UpgradeType)i hits each type once; icons are stored at i - 1.
		for (int i = 1; i <= 10; i++)
		{
			var button = Button(screen.transform, "BtnLvl" + i, null, null).transform;
			Label(button, "LblXpLvl");
			Label(button, "LblUpgradeLvl");
			Obj("SprtIcon", button, typeof(UI2DSprite));
			button.gameObject.AddComponent<UpgradeButton>().upgradeType = (UpgradeType)i;
			icons[i - 1] = Prefab("Icon" + (UpgradeType)i, typeof(UI2DSprite));
		}
		foreach (var name in new[] { "BuyFxA", "BuyFxB" })
		{
			var ps = Obj(name, screen.transform).AddComponent<ParticleSystem>();
			// Each particle system gets its own new additive material rather than a shared one.
			ps.renderer.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
		}
		// ScreenUpgrades is added only after its children exist, and it receives the ten icon
		// prefabs in type order.
		screen.AddComponent<ScreenUpgrades>().iconPrefabs = icons;
		Button(screen.transform, "BtnBack", screenManager, "ShowScreen", ScreenType.MainMenu);
	}

	// The shortcut at the start of the cave (its sign shows the height it leads to), its exit at the top,
	// and the tutorial hand beside the jelly.
	static void Shortcut()
	{
		// GameLogic hears onStartGame first: its cleanup must not turn the shortcut off again
		if (logicObject == null)
			logicObject = Obj("GameLogic");
		var manager = Obj("ShortcutManager").AddComponent<ShortcutManager>();
		// the shortcut in the right wall: its pull (transform.right) and its animation go into the wall, out of the top one
		fastStartBottom = Obj("FastStart", null, typeof(BoxCollider2D));
		// The bottom entrance sits at (3, 3, 0) and the exit at (3, 0, 0), 3 units lower.
		fastStartBottom.transform.position = new Vector3(3f, 3f, 0f);
		fastStartBottom.GetComponent<BoxCollider2D>().isTrigger = true;
		// The attract trigger reaches 3.5 units around the entrance; the animate trigger keeps its
		// default box size.
		var attract = Obj("AttractTrigger", fastStartBottom.transform, typeof(CircleCollider2D), typeof(Trigger2DEvents));
		attract.GetComponent<CircleCollider2D>().radius = 3.5f;
		attract.GetComponent<CircleCollider2D>().isTrigger = true;
		Obj("AnimateTrigger", fastStartBottom.transform, typeof(BoxCollider2D), typeof(Trigger2DEvents)).GetComponent<BoxCollider2D>().isTrigger = true;
		Obj("Sprite", fastStartBottom.transform, typeof(SpriteRenderer));
		Obj("Leaves", fastStartBottom.transform, typeof(ParticleSystem));
		Obj("Audio", fastStartBottom.transform, typeof(AudioSource)).GetComponent<AudioSource>().clip = Clip("shortcutLoop", 2f);
		var sign = Obj("Sign", fastStartBottom.transform);
		Obj("Lbl", sign.transform, typeof(MeshRenderer), typeof(TextMesh));
		Obj("LblShd", sign.transform, typeof(MeshRenderer), typeof(TextMesh));
		sign.AddComponent<Label>();
		sign.AddComponent<ShortcutLabel>();

		fastStartTop = Obj("FastStartTop", null, typeof(SpriteRenderer));
		fastStartTop.transform.position = new Vector3(3f, 0f, 0f);
		var fastStart = fastStartBottom.AddComponent<FastStart>();
		fastStartBottom.AddComponent<FastStartDestroy>();
		fastStart.fastStartHide = fastStartTop.AddComponent<FastStartHide>();
		// This is null when the player part has not added a Player component.
		fastStart.player = player.GetComponent<Player>();
		// Each grow plant fills the slot that matches its isLeft; with none the slots stay unset,
		// and with two on one side the last one wins.
		foreach (var plant in growPlants)
			if (plant.isLeft)
				fastStart.plantLeft = plant;
			else
				fastStart.plantRight = plant;
		manager.fastStartBottom = fastStartBottom;
		manager.fastStartTop = fastStartTop;

		// The hand starts at (0.5, -1, 0) and TutorialHand is given (0.5, -3, 0) as its end point,
		// 2 units lower.
		var hand = Obj("TutorialHand", null, typeof(SpriteRenderer));
		hand.transform.position = new Vector3(0.5f, -1f, 0f);
		tutorialHand = hand.AddComponent<TutorialHand>();
		tutorialHand.to = new Vector3(0.5f, -3f, 0f);
	}
}
