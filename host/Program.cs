using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The start: loads the scene as Unity does, then runs the engine loop as a player would play it and prints
// what the player sees: each screen, the game's state, the height, score and gummies.
static class Program
{
	static int _frame;
	static ScreenType? _shown;

	static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "gp1")
		{
			Gp1Prototype();
			return;
		}
		// as Unity does, a script's exception is logged and the game goes on
		EngineLoop.rethrowExceptions = false;
		Scene.Build();
		ScreenManager.onShowComplete += s => { _shown = s; Print("screen " + s); };
		ScreenManager.onHideStart += s => _shown = null;
		EventManager.onMainMenu += () => Print("state MainMenu");
		EventManager.onStartGame += () => Print("state Ready");
		EventManager.onIntroStart += () => Print("state Intro");
		EventManager.onLaunch += () => Print("state Playing");
		EventManager.onPauseGame += () => Print("state Paused");
		EventManager.onResumeGame += () => Print("state Playing (resumed)");
		EventManager.onGameOver += k => Print("state GameOver: " + k);
		EventManager.onGameResult += () => Print("state Result: height " + SessionData.inst.heightReached + " m, score " + SessionData.inst.score + ", gummy " + SaveManager.inst.gummy);
		ZoneWallDataManager.onHeightIncrease += top => Print("cave built to " + top + " m");
		EventManager.onMissionComplete += m => Print("mission complete: " + m.GetText(false) + " (+" + m.xp + " xp)");
		SaveManager.onPlayerLevelChanged += level => Print("level " + level + ": " + (UpgradeType)level + " unlocked");
		EventManager.onConnectionComplete += ok => Print(ok ? "connected" : "not connected (offline)");
		EventManager.onPlayerJump += () => Print("jump from height " + Scene.player.position.y.ToString("0.0"));
		EventManager.onPlayerLand += c => Print("landed on " + c.collider.tag + " at height " + Scene.player.position.y.ToString("0.0"));
		EventManager.onPlayerBounce += () => Print("bounce");
		EventManager.onPowerupPickup += (pos, type, super) => Print("powerup " + type);
		EventManager.onItemHit += (kill, seconds) => Print("item hit by " + kill);

		Until(() => Shown(ScreenType.MainMenu), 600);
		Scene.Click(Scene.screenMainMenu.transform.FindChild("BtnHighscore"));
		Until(() => Shown(ScreenType.Highscore), 120);
		Print("highscores: " + string.Join(", ", Scene.screenHighscore.highscoreEntries.Where(e => e.gameObject.activeSelf).Select(e => e.lblPosition.text + ". " + e.lblName.text + " " + e.lblScore.text)));
		Scene.Click(Scene.screenHighscore.btnBack);
		Until(() => Shown(ScreenType.MainMenu), 120);
		Scene.Click(Scene.screenMainMenu.btnPlay);
		Run(40);
		if (Shown(ScreenType.FacebookLogin))
		{
			Scene.Click(Scene.screens[ScreenType.FacebookLogin].GetComponent<ScreenFacebookLogin>().btnConnect);
			Run(30);
			Print("login screen says " + Scene.screens[ScreenType.FacebookLogin].GetComponent<ScreenFacebookLogin>().lblStatus.text);
			Scene.Click(Scene.screens[ScreenType.FacebookLogin].transform.FindChild("BtnSkip"));
		}
		Play(3600);
		Until(() => Shown(ScreenType.Result), 600);
		Run(600);
		Print("saved: best height " + SaveManager.inst.bestHeight + " m, highscore " + SaveManager.inst.highscore + ", gummy " + SaveManager.inst.gummy + ", xp " + SaveManager.inst.xp + ", level " + SaveManager.inst.playerLevel);
		EngineLoop.Quit();
	}

	// The player's side and the engine's contacts: a drag whenever the jelly rests; the walls and rocks it touches
	// in flight (enter, stay while it slides along them, exit); the triggers it enters and leaves; what the shield,
	// the magnet, the plants' kill triggers and the spits meet.
	static void Play(int maxFrames)
	{
		bool over = false;
		EventManager.onGameOver += k => over = true;
		var body = Scene.player.GetComponent<Rigidbody2D>();
		var main = Scene.player.FindChild("MainCollider").GetComponent<Collider2D>();
		Collider2D touching = null;
		Vector2 normal = Vector2.zero;
		int attempt = 0;
		int landings = 0;
		EventManager.onPlayerLand += c => landings++;
		var inside = new Dictionary<Collider2D, Collider2D>();
		var met = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
		for (int i = 0; i < maxFrames && !over; i++)
		{
			Vector2 pos = Scene.player.position;
			// the other colliders that move meet what their areas reach first, once until they leave it: the active shield
			// and magnet and the plants' kill triggers reach the colliders outside the jelly, which hear them (a solid one
			// from its body too: a rock's RockDestroy); a flying spit reaches triggers, which hear it, and hits the jelly
			var areas = UnityEngine.Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && !over).ToDictionary(c => c, c => c.bounds);
			var meeting = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			foreach (var mover in areas.Keys.Where(c => c.isActiveAndEnabled && (c.CompareTag("PlayerShield") || c.CompareTag("Magnet") || c.isTrigger && c.GetComponent<GrowPlantTrigger>() != null || c.GetComponent<SpitterProjectile>() != null)))
				foreach (var item in areas.Keys.Where(c => mover.isActiveAndEnabled && c.isActiveAndEnabled && c.gameObject != mover.gameObject
					&& (c == main && !mover.isTrigger || (mover.isTrigger || c.isTrigger) && c.GetComponentInParent<Player>() == null && !c.CompareTag("PlayerJelly"))))
				{
					Bounds a = areas[mover], b = areas[item];
					var pair = new KeyValuePair<Collider2D, Collider2D>(mover, item);
					if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || !meeting.Add(pair) || met.Contains(pair))
						continue;
					if (item == main)
						EngineLoop.Run(() => mover.SendMessage("OnCollisionEnter2D", new Collision2D(main, mover, (a.center + b.center) / 2f, (a.center - b.center).normalized)));
					else
						EngineLoop.Run(() =>
						{
							item.SendMessage("OnTriggerEnter2D", mover, SendMessageOptions.DontRequireReceiver);
							if (!item.isTrigger && item.attachedRigidbody != null && item.attachedRigidbody.gameObject != item.gameObject)
								item.attachedRigidbody.SendMessage("OnTriggerEnter2D", mover, SendMessageOptions.DontRequireReceiver);
						});
				}
			met = meeting;
			// a spit hits the walls and rocks ahead of it, and stops against them
			foreach (var spit in areas.Keys.Where(c => c.isActiveAndEnabled && c.GetComponent<SpitterProjectile>() != null))
			{
				var flight = spit.attachedRigidbody;
				var wall = Physics2D.Raycast(spit.transform.position, flight.velocity, areas[spit].size.x / 2f + flight.velocity.magnitude / 60f, 1 << 10);
				if (wall.collider != null && Vector2.Dot(flight.velocity, wall.normal) < 0f)
					EngineLoop.Run(() =>
					{
						flight.velocity -= Vector2.Dot(flight.velocity, wall.normal) * wall.normal;
						spit.SendMessage("OnCollisionEnter2D", new Collision2D(wall.collider, spit, wall.point, wall.normal));
					});
			}
			// triggers the jelly is inside, resting or flying: its points meet pickups and powerups first, its body
			// the rest; a trigger it leaves hears the exit and fires again on a later entry
			var jelly = Scene.player.GetComponent<PlayerJellySprite>().jellySprite.CentralPoint.Collider;
			foreach (var trigger in areas.Keys)
			{
				var area = areas[trigger];
				area.Expand(1f);
				Collider2D other;
				if (over || !trigger.isActiveAndEnabled || !trigger.isTrigger || trigger.GetComponentInParent<Player>() != null || area.Contains(pos) == inside.ContainsKey(trigger))
					continue;
				if (inside.TryGetValue(trigger, out other))
				{
					inside.Remove(trigger);
					EngineLoop.Run(() => trigger.SendMessage("OnTriggerExit2D", other, SendMessageOptions.DontRequireReceiver));
					continue;
				}
				other = trigger.GetComponentInParent<Pickup>() != null || trigger.GetComponentInParent<Powerup>() != null ? jelly : main;
				if (!other.enabled)
					continue;
				inside[trigger] = other;
				EngineLoop.Run(() => trigger.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver));
			}
			foreach (var gone in inside.Keys.Where(t => t == null || !t.enabled || !t.gameObject.activeInHierarchy).ToList())
				inside.Remove(gone);
			if (Player.inst.IsResting())
			{
				if (landings == 2 && attempt == 0)
				{
					Scene.Click(Scene.hud.FindChild("PauseBtn").GetComponentInChildren<UIButton>());
					Until(() => Shown(ScreenType.Pause), 120);
					Scene.Click(Scene.screens[ScreenType.Pause].transform.FindChild("BtnResume"));
				}
				// aim at the other wall; a shot that a rock blocks is tried again steeper
				touching = null;
				var pull = new Vector2(Mathf.Sign(pos.x) * (0.8f - 0.35f * (attempt++ % 3)), -1.6f);
				foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
				{
					Input.SetTouches(new Touch { fingerId = 1, phase = phase, position = Camera.main.WorldToScreenPoint(phase == TouchPhase.Began ? pos : pos + pull) });
					Run(1);
				}
				Run(30);
				if (!Player.inst.IsResting())
					attempt = 0;
				continue;
			}
			var direction = touching != null ? -normal : body.velocity.normalized;
			var hit = Physics2D.Raycast(pos, direction, (touching != null ? 1f : 0.6f) + body.velocity.magnitude / 60f, 1 << 10);
			if (hit.collider != null && (hit.collider == touching || Vector2.Dot(body.velocity, hit.normal) < 0f))
			{
				string message = hit.collider == touching ? "OnCollisionStay2D" : "OnCollisionEnter2D";
				touching = hit.collider;
				normal = hit.normal;
				EngineLoop.Run(() =>
				{
					main.gameObject.SendMessage(message, new Collision2D(hit.collider, main, hit.point, hit.normal));
					// the other side hears it too, from its body (a rock's RockDestroy)
					if (message == "OnCollisionEnter2D" && hit.collider.attachedRigidbody != null)
						hit.collider.attachedRigidbody.SendMessage(message, new Collision2D(main, hit.collider, hit.point, -hit.normal), SendMessageOptions.DontRequireReceiver);
					body.velocity -= Mathf.Min(0f, Vector2.Dot(body.velocity, hit.normal)) * hit.normal;
				});
			}
			else if (touching != null)
			{
				var left = touching;
				touching = null;
				EngineLoop.Run(() => main.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(left, main, pos, normal)));
			}
			Run(1);
		}
	}

	// The 002_Scripts jumper prototype on its own scene: the arrow keys make it jump, a wall stops it.
	static void Gp1Prototype()
	{
		var body = new GameObject("gp1", typeof(Rigidbody), typeof(gp1_control)).GetComponent<Rigidbody>();
		Run(1);
		foreach (var key in new[] { "right", "left" })
		{
			Input.PressKey(key);
			Run(1);
			Print(key + ": velocity " + body.velocity);
			Run(20);
			Print("falling: velocity " + body.velocity);
		}
		EngineLoop.Run(() => body.SendMessage("OnCollisionEnter", new Collision()));
		Run(5);
		Print("after a collision: velocity " + body.velocity);
	}

	static bool Shown(ScreenType type)
	{
		return _shown == type;
	}

	static bool Until(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done())
				return true;
			Run(1);
		}
		return done();
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineLoop.RunFrame();
			_frame++;
		}
	}

	static void Print(string what)
	{
		Console.WriteLine("[frame " + _frame + ", " + Time.time.ToString("0.00") + " s] " + what);
	}
}
