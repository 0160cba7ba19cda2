/*
 * Builds every scene and prefab in code. Register fills the layer names, the engine's scene
 * builder and the prefab table, and Engine.LoadScene later calls Build with a scene name. Each
 * object comes from Make and is shaped by chaining the extension helpers on the GameObject they
 * return, so one expression configures one object. Level lays out the player, camera, ground and
 * level script shared by the story levels and survival, and each case adds its own things. Prefabs
 * are built once here and are loaded by their paths.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The scenes and prefabs that the game loads by name, built as Unity would load them, with blank
/// placeholder art. A script's public fields here are its inspector values.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer numbers passed to Box; they must match the numbers registered under these names.
	/// </summary>
	const int Controls = 8, Environment = 11;

	public static void Register()
	{
		LayerMask.names["Default"] = 0;
		LayerMask.names["Controls"] = Controls;
		LayerMask.names["Environment"] = Environment;
		LayerMask.names["NoAutoturn"] = 12;
		// Prefabs are built right away, at registration, not per scene.
		Engine.SceneBuilder = Build;
		Prefabs();
	}

	/// <summary>The one helper: an object at a place, under a parent, with components.</summary>
	static GameObject Make(string name, float x, float y, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x and y are offsets from the parent.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static GameObject At(this GameObject go, float z)
	{
		// Only z changes: a camera made at (0, 0) and given At(10) ends at (0, 0, 10).
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, z);
		return go;
	}

	static GameObject Box(this GameObject go, float width, float height, bool trigger = false, string tag = null, int layer = 0, float depth = 2)
	{
		// An existing collider is reused, so a second Box call, as World11 makes on Ground,
		// resizes it rather than adding another.
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, depth);
		box.isTrigger = trigger;
		// The layer is always written, so leaving the argument out puts the object back on layer
		// 0.
		go.layer = layer;
		if (tag != null) go.tag = tag;
		return go;
	}

	static GameObject Set<T>(this GameObject go, Action<T> inspector) where T : Component
	{
		// The action edits the existing component, or one added now; an empty action, as in
		// Set<Camera>(c => { }), only makes sure the component exists.
		inspector(go.GetComponent<T>() ?? go.AddComponent<T>());
		return go;
	}

	static GameObject Body(this GameObject go, bool kinematic = false, bool gravity = true)
	{
		// Freezing z and rotation keeps the body moving in the x-y plane only.
		return go.Set<Rigidbody>(r => { r.isKinematic = kinematic; r.useGravity = gravity; r.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation; });
	}

	/// <summary>A child named Mesh with a renderer, which Things take for their visible part.</summary>
	static GameObject Mesh(this GameObject go)
	{
		Make("Mesh", 0, 0, go, typeof(Renderer));
		return go;
	}

	static AudioClip[] Clips()
	{
		// Each call builds a new array, so separate things do not share one.
		return new[] { Resources.Load("Sounds/silence") as AudioClip };
	}

	static void Sounds(Thing thing)
	{
		// All four sound fields of one thing share this single array.
		thing.becomeVisibleSounds = thing.playerCollisionSounds = thing.environmentCollisionSounds = thing.whateverSounds = Clips();
	}

	static void Build(string name)
	{
		// A name with no case builds nothing.
		switch (name)
		{
			case "startup":
				Camera(0, 0, 10);
				Make("Startup", 0, 0, null, typeof(Startup));
				break;
			case "intro":
				GameObject introCamera = Camera(0, 0, 12, typeof(MenuCamera));
				Make("Focus_Splash", 0, 0, null);
				Make("Focus_Copyright", 40, 0, null);
				Make("Intro", 0, 0, null).Set<Intro>(i => i.camera = introCamera.GetComponent<Camera>());
				break;
			case "main_menu":
				MainMenu();
				break;
			case "world_1-1_intro":
				// World11 resizes the Ground that Level made, so it must run after Level.
				Level("World 1-1", 1, "world_1-2_intro", typeof(LevelScript), 45);
				World11();
				break;
			case "world_1-2_intro":
				Level("World 1-2", 2, "world_1-3_intro", typeof(LevelScriptDelivery), 20).Set<LevelScriptDelivery>(l => l.deliveryGoal = 4);
				Mailbox(7);
				Mailbox(14);
				break;
			case "world_1-3_intro":
				GameObject between = Make("FloatBetweener", 0, 0, null, typeof(FloatBetweener));
				// The lambda runs after Level has made the player, so Find("Player") succeeds; the
				// FloatBetweener is made first so the lambda can hand it over as the focus.
				Level("World 1-3", 3, "world_1-4_intro", typeof(LevelScriptChase), 10).Set<LevelScriptChase>(l =>
				{
					l.focusObject = between.Set<FloatBetweener>(f => f.object1 = GameObject.Find("Player"));
					l.chasingObjectPrefab = Resources.Load("Chase/RollingEnemy") as GameObject;
				});
				break;
			case "world_1-4_intro":
				Level("World 1-4", 4, "world_1-5_intro", typeof(LevelScript), 10);
				break;
			case "world_1-5_intro":
				Level("World 1-5", 5, "", typeof(LevelScript), 10);
				break;
			case "survival_1":
				// wallX 0 skips the ground and wall, so the tiles carry the player.
				Level("Survival", 6, "", typeof(LevelScriptSurvival), 0).Set<LevelScriptSurvival>(l =>
				{
					l.tileSet1 = l.tileSet2 = new[] { Resources.Load("Survival/Tile") as GameObject };
					l.tileSet3 = new[] { Resources.Load("Survival/Hole") as GameObject };
					// The start tile and the chillax tile are both the Survival/Tile prefab.
					l.chillaxTile = l.startTile = l.tileSet1[0];
					l.startingDirection = Direction.right;
				});
				break;
		}
	}

	static GameObject Camera(float x, float y, float z, params Type[] components)
	{
		GameObject cam = Make("MainCamera", x, y, null, components).At(z).Set<Camera>(c => { });
		// The MainCamera tag is what Camera.main looks up.
		cam.tag = "MainCamera";
		// The target has the same x and y, so the camera faces straight along -z toward the play
		// plane.
		cam.transform.LookAt(new Vector3(x, y, 0));
		return cam;
	}

	/// <summary>Each screen's focus, 100 apart, with its buttons on layer 8 in a grid that the camera sees.</summary>
	static void MainMenu()
	{
		GameObject cam = Camera(0, 0, 40, typeof(MenuCamera));
		Make("MainMenu", 0, 0, null).Set<MainMenu>(m => m.camera = cam.GetComponent<Camera>());
		string[][] screens =
		{
			new[] { "Focus_Home", "Home_Story", "Home_Survival", "Home_Controls", "Home_Options", "Home_Share", "Home_Rate", "Home_Leaderboards", "Home_Achievements", "Home_Quit" },
			new[] { "Focus_Story", "Story_World_1-1", "Story_World_1-2", "Story_World_1-3", "Story_World_1-4", "Story_World_1-5", "Story_Back" },
			new[] { "Focus_Controls", "Controls_Back" },
			new[] { "Focus_Options", "Options_Stats", "Options_Reset", "Options_Back" },
			new[] { "Focus_Share", "Share_FB", "Share_Twitter", "Share_G+", "Share_Back" },
			new[] { "Focus_Stats", "Stats_Back" },
			new[] { "Focus_Reset", "Reset_Yes", "Reset_No" },
		};
		for (int s = 0; s < screens.Length; s++)
		{
			// The focus points sit 100 apart on x: Focus_Home at 0, Focus_Story at 100, up to
			// Focus_Reset at 600.
			GameObject focus = Make(screens[s][0], s * 100, 0, null);
			for (int b = 1; b < screens[s].Length; b++)
			{
				// Three columns at x 20, 0 and -20, and rows 12 apart going down from y 12; the
				// camera looks along -z, so +x is screen left. Home_Options (b 5) gets (b-1) = 4,
				// so x 0, y 0.
				Make(screens[s][b], 20 - (b - 1) % 3 * 20, 12 - (b - 1) / 3 * 12, focus).Box(10, 6, true, null, Controls);
			}
		}
	}

	/// <summary>The player walks toward +x, turns at the wall and walks back to the finish at -10.</summary>
	static GameObject Level(string world, int stage, string nextScene, Type levelType, float wallX)
	{
		Player();
		LevelCamera();
		if (wallX > 0)
		{
			// 100 wide and centred at y -0.5, so the top of the ground is at y 0.
			Make("Ground", 0, -0.5f, null).Box(100, 1, false, "Environment", Environment, 4);
			// The centre is half a unit past wallX, so the inner face lies at wallX: for 45,
			// centre 45.5, face 45, spanning y 0 to 6.
			Make("Wall", wallX + 0.5f, 3, null).Box(1, 6, false, "Environment", Environment);
		}
		// GetComponent<LevelScript> returns the levelType component when that type derives from
		// LevelScript, so these values land on it and no second script is added.
		GameObject level = Make("Level", 0, 0, null, levelType).Set<LevelScript>(l =>
		{
			l.worldName = world;
			l.stage = stage;
			l.nextScene = nextScene;
			l.startingWeapon = 1;
			l.startingDirection = Direction.left;
			l.endPositionX = -10;
			// "World 1-1" gives "ACHIEVEMENT_ID_WORLD_1-1"; the leaderboard ID is made the same
			// way.
			l.reportAchievementID = "ACHIEVEMENT_ID_" + world.ToUpper().Replace(' ', '_');
			l.leaderboardID = "LEADERBOARD_ID_" + world.ToUpper().Replace(' ', '_');
		});
		if (levelType == typeof(LevelScript))
		{
			// Only plain LevelScript levels get this finish trigger, placed at endPositionX.
			Make("FinishArea", -10, 1, null, typeof(FinishArea)).Box(2, 4, true);
		}
		return level;
	}

	static void Player()
	{
		// Centred at 0.8 with height 1.6, the feet rest on the ground top at 0; the Player tag is
		// what FindWithTag looks for.
		GameObject player = Make("Player", 0, 0.8f, null).Box(0.6f, 1.6f, false, "Player", 0, 0.6f).Body();
		player.Set<Animation>(a =>
		{
			foreach (string clip in new[] { "horst_shoot", "horst_hurt", "horst_land", "horst_idle", "horst_crawl", "horst_die" }) a.AddClip(clip, 0.5f);
			for (int i = 1; i <= 3; i++)
			{
				a.AddClip("horst_walk_" + i, 1);
				a.AddClip("horst_jump_" + i, 0.5f);
				a.AddClip("horst_fall_" + i, 1);
			}
		});
		// The innermost Make runs first, building the chain player, Horst_Armature, root, hips,
		// spine.
		Make("spine", 0, 0, Make("hips", 0, 0, Make("root", 0, 0, Make("Horst_Armature", 0, 0, player))));
		Make("PlayerHead", 0, 0.6f, player, typeof(PlayerHead)).Box(0.4f, 0.4f, false, null, 0, 0.4f);
		player.Set<Player>(p => p.jumpSounds = p.hurtSounds = p.shootSounds = p.brakeSounds = p.deathSounds = p.happySounds = p.eatingSounds = p.cryingSounds = p.turnSounds = Clips());
	}

	/// <summary>The level camera, with the controls in front of it: Jumping left, Targeting right, Braking along the bottom.</summary>
	static void LevelCamera()
	{
		GameObject cam = Camera(3.5f, 2.4f, 7.5f, typeof(InGameCam), typeof(HUD), typeof(PauseMenu), typeof(AbilityMenu), typeof(DeathScreenMenu), typeof(FinishScreenMenu), typeof(Screenshot), typeof(ShowFPS));
		cam.Set<InGameCam>(c => c.follow = true);
		cam.Set<FinishScreenMenu>(f => f.timeUntilDisplay = 0);
		cam.Set<Screenshot>(s => s.folder = Path.Combine(Application.persistentDataPath, "Screenshots"));
		Make("Newspaper", 0, 0, cam).Set<Animation>(a => { a.AddClip("NewspaperShow", 0.5f); a.AddClip("NewspaperHide", 0.5f); });
		// Under the camera, local +z is the view direction, so z 1 sets the buttons one unit in
		// front; local -x is screen left, where Jumping sits.
		Make("Jumping", -0.5f, 0.12f, cam).At(1).Box(1, 1, true, null, Controls, 0.01f);
		Make("Targeting", 0.5f, 0.12f, cam).At(1).Box(1, 1, true, null, Controls, 0.01f);
		Make("Braking", 0, -0.45f, cam).At(0.9f).Box(2, 0.25f, true, null, Controls, 0.01f);
	}

	/// <summary>
	/// The level things along world 1-1, in the order the player meets them on his way to +x; a
	/// direction pickup sends him back, and a gap with the killzone, then a speedup, lie before the finish.
	/// </summary>
	static void World11()
	{
		Make("Hint", 2, 1, null).Box(6, 3, true).Set<DisplayTutorial>(t =>
		{
			t.tutorialText = "Hold the left side to jump!";
			t.tutorialImage = Resources.Load("Textures/GUI/tap_icon") as Texture;
			t.imageWidthPercent = t.imageHeightPercent = 20;
		});
		Make("StageOneSign", 3, 2.5f, null, typeof(Renderer)).Set<StageDependendExistence>(e => e.removeAfterStage = 1);
		Make("Insert", 3, 1, null, typeof(Insert));
		Pickup<PickupDepositBottle>("DepositBottle", 6, 0.5f);
		Pickup<PickupEnergy>("Energy", 8, 0.5f);
		Pickup<PickupDepressingNewspaper>("DepressingNewspaper", 11, 0.5f).Set<PickupDepressingNewspaper>(p => p.depressTime = 2);
		GameObject panel = Make("Panel", 12, 3, null, typeof(PanelEffect));
		panel.Set<PanelEffect>(p => p.paperPlane = Make("PaperPlane", 0, 0, panel, typeof(Renderer)));
		SpawnPoint(26, true);
		Enemy<Enemy>("Enemy", 16).Set<Enemy>(e => e.speed = 1);
		Make("RandomPosition", 18, 4, null, typeof(Renderer)).Set<RandomPosition>(r => { r.rangeX = r.rangeY = 1; r.frequency = 0.5f; });
		Enemy<Rat>("Rat", 19).Set<Rat>(r => r.jumping = true);
		Make("Particles", 22, 3, null, typeof(Renderer), typeof(RenderQueue));
		Enemy<Jumper>("Jumper", 22);
		Make("PlayerDetector", 25, 1, null).Set<PlayerDetector>(d => d.DetectionRadius = 2);
		// Weapon 2 is an index into the player's weapons, where 0 means none.
		Pickup<PickupWeapon>("WeaponParcel", 27, 0.5f).Set<PickupWeapon>(p => p.weapon = 2);
		Make("Spikes", 30, 0.25f, null).Box(1, 0.5f, true).Mesh().Set<Spikes>(Sounds);
		GameObject block = Make("RetroBlock", 34, 3, null).Box(1, 1).Mesh().Set<RetroBlock>(b => { Sounds(b); b.dropObjectPrefab = Resources.Load("Pickups/Bottle") as GameObject; });
		// Centre -0.65 with height 0.3 spans -0.8 to -0.5, a strip just under the block's bottom
		// face.
		Make("RetroBlockHitZone", 0, -0.65f, block, typeof(RetroBlockHitZone)).Box(0.9f, 0.3f, true);
		Make("Hitbox", 0, 0, block).Box(1.2f, 1.2f, true).Set<Hitbox>(h => h.thingObject = block);
		GameObject target = Make("PlatformTarget", 36, 4, null).At(-3);
		// The kinematic platform moves from y 2 toward the target at y 4, waiting 0.5 between
		// moves, at z -3 behind the play plane.
		Make("MovingPlatform", 36, 2, null, typeof(Renderer)).At(-3).Box(2, 0.3f, false, "Environment", Environment).Body(true).Set<MovingPlatform>(m => { m.targetEmpty = target; m.waitTime = 0.5f; });
		Make("RotatingPlatform", 38, 2, null, typeof(Renderer), typeof(RotatingPlatform)).At(-3);
		Make("RotatingPlatformPingPong", 40, 2, null, typeof(Renderer), typeof(RotatingPlatformPingPong)).At(-3);
		SpawnPoint(41, false);
		// Placed at 43, short of the wall at 45, this pickup turns the player back toward -x.
		Pickup<PickupDirection>("Direction", 43, 0.5f);
		Pickup<PickupSpeedup>("Speedup", -8, 0.5f).Set<PickupSpeedup>(p => p.direction = Direction.right);
		// Resized to 54.2 wide and centred at 22.9, the ground spans x -4.2 to 50.
		GameObject.Find("Ground").Box(54.2f, 1, false, "Environment", Environment, 4).transform.position = new Vector3(22.9f, -0.5f, 0);
		// Spans -50 to -6.2, which leaves a gap 2 wide from -6.2 to -4.2.
		Make("GroundBehindGap", -28.1f, -0.5f, null).Box(43.8f, 1, false, "Environment", Environment, 4);
		// Centred at -5.2 and 2 wide, the killzone fills that gap, with its top at -0.4, just
		// under the ground's top.
		Make("Killzone", -5.2f, -0.9f, null).Box(2, 1).Mesh().Set<Killzone>(k => { k.updateOffscreen = true; k.timeBetweenPlayerCollisions = 1; });
	}

	static GameObject Pickup<T>(string name, float x, float y) where T : Pickup
	{
		// A small trigger, so the player passes through it and collects it.
		return Make(name, x, y, null).Box(0.6f, 0.6f, true).Mesh().Set<T>(p => { });
	}

	static GameObject Enemy<T>(string name, float x) where T : Enemy
	{
		// Centred at 0.4 with height 0.8, the enemy stands on the ground; the larger trigger
		// Hitbox child points back at it.
		GameObject enemy = Make(name, x, 0.4f, null).Box(0.8f, 0.8f).Body().Mesh().Set<T>(e => { });
		Make("Hitbox", 0, 0, enemy).Box(1.2f, 1.2f, true).Set<Hitbox>(h => h.thingObject = enemy);
		return enemy;
	}

	/// <summary>
	/// A spawn point just beyond the view's far edge ahead: its trigger lies 13 behind it, where the
	/// player stands when the point is between 1 and 4 units outside the camera's view.
	/// </summary>
	static void SpawnPoint(float x, bool respawn)
	{
		GameObject point = Make(respawn ? "SpawnPoint" : "SpawnPointOnce", x, 0.5f, null).Box(3, 3, true).Set<SpawnPoint>(p => { p.objectToSpawn = Resources.Load("Pickups/Bottle") as GameObject; p.respawn = respawn; });
		point.tag = "SpawnPoint";
		// With the box 3 wide and its centre at -13, a point at 26 triggers while the player is
		// between x 11.5 and 14.5.
		point.GetComponent<BoxCollider>().center = new Vector3(-13, 0, 0);
	}

	/// <summary>A mailbox behind the player's path, with a tall hitbox on it that catches letters.</summary>
	static void Mailbox(float x)
	{
		// It sits at z -1.5, off the play plane, with a kinematic body that freezes only z.
		GameObject mailbox = Make("Mailbox", x, 0.85f, null).At(-1.5f).Box(1, 1.5f).Mesh().Set<Rigidbody>(r => { r.isKinematic = true; r.constraints = RigidbodyConstraints.FreezePositionZ; });
		mailbox.Set<Mailbox>(Sounds);
		// Local z 1.5 brings the hitbox back to z 0, where the letters fly; centred 2.25 above the
		// mailbox at 0.85, it spans world y 0.1 to 6.1.
		Make("Hitbox", 0, 2.25f, mailbox).At(1.5f).Box(3, 6, true).Set<Hitbox>(h => h.thingObject = mailbox);
	}

	static GameObject Chaser()
	{
		return Make("RollingEnemy", 0, 0, null).Box(1.5f, 1.5f).Body().Mesh().Set<Rigidbody>(r => r.mass = 40).Set<RollingEnemy>(r =>
		{
			Sounds(r);
			r.updateOffscreen = true;
			r.timeBetweenEnvironmentCollisions = 0.5f;
		});
	}

	/// <summary>A survival tile: ground 5 wide whose top is 2.2 above the tile's origin, with a deposit bottle on it.</summary>
	static GameObject Tile()
	{
		GameObject tile = Make("Tile", 0, 0, null).Box(5, 2.8f, false, "Environment", Environment);
		// Height 2.8 centred at 0.8 spans -0.6 to 2.2, so the ground top is at 2.2.
		tile.GetComponent<BoxCollider>().center = new Vector3(0, 0.8f, 0);
		// The bottle's box spans 2.3 to 2.9, just above the tile's top.
		Pickup<PickupDepositBottle>("Bottle", 0, 2.6f).transform.parent = tile.transform;
		return tile;
	}

	static void Prefabs()
	{
		string[] effects = { "GlowGood", "GlowBad", "SparklyGood", "SparklyBad", "SplatterSmall", "PaperPieces", "ParcelPieces", "GlassPieces", "MailboxPieces", "Smoke", "SidewalkParts", "RetroBlockParts", "TurnVortexHorst" };
		foreach (string effect in effects)
		{
			// Glow effects get no ParticleEffect; each lambda captures its own effect name.
			Engine.Prefab("Effects/" + effect, () => effect.StartsWith("Glow") ? Make(effect, 0, 0, null) : Make(effect, 0, 0, null, typeof(ParticleEffect)));
		}
		Engine.Prefab("Effects/Splatter1", () =>
		{
			GameObject splatter = Make("Splatter1", 0, 0, null).Set<Animation>(a => { a.AddClip("splat_1", 0.5f); a.AddClip("splat_2", 0.6f); });
			Make("Splat1", 0, 0, splatter, typeof(Renderer));
			return splatter.Set<SplatterEffect>(s => s.sounds = Clips());
		});
		Engine.Prefab("Pickups/Bottle", () => Pickup<PickupDepositBottle>("Bottle", 0, 0));
		Engine.Prefab("Chase/RollingEnemy", Chaser);
		Engine.Prefab("Survival/Tile", Tile);
		Engine.Prefab("Survival/Hole", () => Make("Hole", 0, 0, null));
		Engine.Prefab("MainObjects/Onomatopoeia", () =>
		{
			GameObject text = Make("Onomatopoeia", 0, 0, null, typeof(TextMesh), typeof(Onomatopoeia));
			text.transform.localScale = Vector3.one * 0.05f;
			return text;
		});
		Engine.Prefab("MainObjects/Weapons/Letter", () => Weapon("Letter", true).Set<WeaponLetter>(w => { Sounds(w); w.flyingSounds = Clips(); w.speed = 1.2f; }));
		Engine.Prefab("MainObjects/Weapons/Parcel", () => Weapon("Parcel", false).Set<WeaponParcel>(w => { Sounds(w); w.speed = 1.2f; }));
		Engine.Prefab("MainObjects/Weapons/Glass", () => Weapon("Glass", true).Set<WeaponGlass>(Sounds));
	}

	static GameObject Weapon(string name, bool gravity)
	{
		// Letter and Glass fall under gravity and Parcel does not; the Weapon tag marks every
		// thrown object.
		return Make(name, 0, 0, null).Box(0.3f, 0.3f, false, "Weapon", 0, 0.3f).Body(false, gravity).Mesh();
	}
}
