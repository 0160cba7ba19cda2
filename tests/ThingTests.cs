/*
 * Checks the objects placed along world 1-1 by putting the player at chosen x positions and
 * running frames. The objects covered are enemies, pickups, spikes, a breakable block, the
 * killzone, spawn points, platforms, the hint, effects, floating text and the screenshot key. Each
 * test builds its own Game and loads the level through World11. MovePlayerTo places the player at
 * a position and zeroes its velocity, so the frames that follow start from rest. Checks read
 * objects by name, the counters in game.Data.Stats and the text on screen. The x positions and
 * frame counts are tied to where objects sit in the level.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The things placed along world 1-1.</summary>
public class ThingTests
{
	/// <summary>
	/// Found by name on every access rather than cached, so it follows whichever Player the current
	/// scene holds.
	/// </summary>
	static Player Player { get { return GameObject.Find("Player").GetComponent<Player>(); } }

	static Game World11(Game game)
	{
		return game.ToMainMenu().ToWorld(1);
	}

	static void MovePlayerTo(float x)
	{
		// Height is fixed at 0.8 and z at 0, so only x differs between calls; zeroing velocity
		// keeps earlier motion from carrying over.
		Player.transform.position = new Vector3(x, 0.8f, 0);
		Player.rigidbody.velocity = Vector3.zero;
	}

	[Fact]
	public void EnemiesWakeHurtOnTouchAndDieToLettersWithPoints()
	{
		using (Game game = new Game())
		{
			World11(game);
			// With environment collisions off, the enemy must move more than one unit left within
			// 240 frames.
			GameObject.Find("Enemy").GetComponent<Enemy>().registerEnvironmentCollisions = false;
			float enemyX = GameObject.Find("Enemy").transform.position.x;
			game.Run("frames 240");
			Assert.True(GameObject.Find("Enemy").transform.position.x < enemyX - 1);
			bool ratHopped = false;
			// The hop is sampled on every frame for 120 frames, because a single check could fall
			// between hops.
			for (int i = 0; i < 120; i++)
			{
				game.Run("frames 1");
				ratHopped |= GameObject.Find("Rat").transform.position.y > 1;
			}
			Assert.True(ratHopped);
			game.Run("frames 60");
			// Touching the enemy removes it and leaves energy at 7, but it is not counted as
			// destroyed.
			Assert.Null(GameObject.Find("Enemy"));
			Assert.Equal(7, game.Data.Energy);
			Assert.False(game.Data.Stats.ContainsKey("Enemys destroyed"));
			// Six Targeting taps, 57 frames apart, destroy the rat once, award at least 51 points
			// and leave a splat.
			for (int i = 0; i < 6; i++) game.Run("tap Targeting", "frames 57");
			Assert.Equal(1, game.Data.Stats["Rats destroyed"]);
			Assert.True(Object.FindObjectOfType<LevelScript>().Points >= 51);
			Assert.NotNull(GameObject.Find("Splat1"));
		}
	}

	[Fact]
	public void PickupsTakeEffectAndGo()
	{
		using (Game game = new Game())
		{
			World11(game);
			// With collisions off, the bottle is collected within 270 frames: 1 point, energy 8
			// and one Food eaten.
			GameObject.Find("DepositBottle").GetComponent<Pickup>().registerEnvironmentCollisions = false;
			game.Run("frames 270");
			Assert.True(game.Shows("1 points"));
			Assert.Equal(8, game.Data.Energy);
			Assert.Equal(1, game.Data.Stats["Food eaten"]);
			Assert.Null(GameObject.Find("DepositBottle"));
			game.Run("frames 60");
			// The newspaper then makes the player cry and slows it below 1 unit per second.
			Assert.Equal(1, game.Data.Stats["Depressing Newspapers read"]);
			game.Run("frames 30");
			Assert.True(game.Find<AudioSource>("Player_SoundPlayer_Crying").isPlaying);
			Assert.True(Player.rigidbody.velocity.x < 1);
			// At x 26 the weapon becomes 2; at x 42 the player ends up facing right; at -6.8 the x
			// velocity becomes -20, compared to one decimal place.
			MovePlayerTo(26);
			game.Run("frames 30");
			Assert.Equal(2, game.Data.Weapon);
			game.Run("frames 120");
			MovePlayerTo(42);
			game.Run("frames 60");
			Assert.Equal(Direction.right, Player.Direction);
			MovePlayerTo(-6.8f);
			game.Run("frames 45");
			Assert.Equal(-20, Player.rigidbody.velocity.x, 1);
		}
	}

	[Fact]
	public void WeaponPickupIsGoneAtSpawnWhenTheWeaponIsHeld()
	{
		using (Game game = new Game())
		{
			// Weapon 2 is set before the level loads, so the parcel is absent from the start while
			// the Energy pickup stays.
			game.ToMainMenu().Data.Weapon = 2;
			game.ToWorld(1);
			Assert.Null(GameObject.Find("WeaponParcel"));
			Assert.NotNull(GameObject.Find("Energy"));
		}
	}

	[Fact]
	public void SpikesHurtAndTheBlockBreaksFromBelowAndDrops()
	{
		using (Game game = new Game())
		{
			World11(game);
			// Jumping from 32.6 breaks the RetroBlock from below, counts a block and a head
			// injury, and leaves a bottle clone.
			MovePlayerTo(32.6f);
			game.Run("hold Jumping 20", "frames 30");
			Assert.Null(GameObject.Find("RetroBlock"));
			Assert.Equal(1, game.Data.Stats["Blocks destroyed"]);
			Assert.Equal(1, game.Data.Stats["Head injuries risked"]);
			Assert.NotNull(GameObject.Find("Bottle(Clone)"));
			// At 28.5 the spikes bring energy to 4 and count one pierce.
			MovePlayerTo(28.5f);
			game.Run("frames 60");
			Assert.Equal(4, game.Data.Energy);
			Assert.Equal(1, game.Data.Stats["Skin pierced"]);
		}
	}

	[Fact]
	public void KillzoneKillsWithItsOwnMessage()
	{
		using (Game game = new Game())
		{
			World11(game);
			// After 260 frames from -5.5 the player is dead with the killzone's message; the knee
			// count is only checked to lie between 1 and 4.
			MovePlayerTo(-5.5f);
			game.Run("frames 260");
			Assert.True(Player.Dead);
			Assert.True(game.Shows("You fell and hurt your knee."));
			Assert.InRange(game.Data.Stats["Knees hurt"], 1, 4);
		}
	}

	[Fact]
	public void SpawnPointsSpawnNearTheCameraAndRestartClearsThem()
	{
		using (Game game = new Game())
		{
			World11(game).Run("frames 520");
			// By frame 520 a Bottle stands at x 26; moving to 25 then removes the one-shot spawn
			// point.
			Assert.Equal(26, GameObject.Find("Bottle").transform.position.x);
			MovePlayerTo(25);
			game.Run("frames 120");
			Assert.Null(GameObject.Find("SpawnPointOnce"));
			// Zero energy forces a death so that Try Again restarts; afterwards no spawned bottle
			// remains at 26 and the spawn point is active again.
			game.Data.Energy = 0;
			game.Run("frames 240", "press Try Again", "frames 2");
			Assert.DoesNotContain(Engine.Objects, o => o.name == "Bottle" && o.transform.position.x == 26);
			Assert.True(GameObject.Find("SpawnPoint").GetComponent<SpawnPoint>().Active);
		}
	}

	[Fact]
	public void PlatformsMoveAndSpinWhileVisible()
	{
		using (Game game = new Game())
		{
			World11(game);
			Vector3 start = GameObject.Find("MovingPlatform").transform.position;
			MovePlayerTo(33);
			bool spun = false, swung = false;
			// Angles are sampled on every frame for 150 frames, because a turning angle can come
			// back below 1 degree between checks.
			for (int i = 0; i < 150; i++)
			{
				game.Run("frames 1");
				spun |= GameObject.Find("RotatingPlatform").transform.rotation.eulerAngles.x > 1;
				swung |= GameObject.Find("RotatingPlatformPingPong").transform.rotation.eulerAngles.x > 1;
			}
			Assert.True(spun);
			Assert.True(swung);
			Assert.True(GameObject.Find("MovingPlatform").transform.position.y > start.y + 0.5f);
		}
	}

	[Fact]
	public void HintShowsWhileInsideAndStageObjectsGoAtStageTwo()
	{
		using (Game game = new Game())
		{
			World11(game);
			// The hint shows at the start and is gone 250 frames later; at stage 2 a restart
			// removes both the hint and the stage-one sign.
			Assert.True(game.Shows("Hold the left side to jump!"));
			Assert.NotNull(GameObject.Find("StageOneSign"));
			game.Run("frames 250");
			Assert.False(game.Shows("Hold the left side to jump!"));
			game.Data.RaiseStageTo(2);
			game.Run("key Escape", "frames 40", "press Restart", "frames 30");
			Assert.Null(GameObject.Find("Hint"));
			Assert.Null(GameObject.Find("StageOneSign"));
		}
	}

	[Fact]
	public void EffectsAndHelpersDoTheirWork()
	{
		using (Game game = new Game())
		{
			World11(game);
			Assert.NotNull(GameObject.Find("Insert"));
			Vector3 plane = GameObject.Find("PaperPlane").transform.localPosition;
			Vector3 random = GameObject.Find("RandomPosition").transform.position;
			// Render queue 3000 is Unity's transparent queue.
			Assert.Equal(3000, GameObject.Find("Particles").renderer.material.renderQueue);
			Assert.Contains(Engine.DrawList, c => c.texture == "Textures/GUI/border");
			game.Run("frames 200");
			Assert.Null(GameObject.Find("Insert"));
			Assert.NotEqual(plane, GameObject.Find("PaperPlane").transform.localPosition);
			Assert.NotEqual(random, GameObject.Find("RandomPosition").transform.position);
			GameObject sparkles = GameObject.Find("SparklyGood(Clone)");
			Assert.NotNull(sparkles);
			game.Run("frames 300");
			// A destroyed Unity object compares equal to null through ==, so the kept reference is
			// checked this way rather than with Assert.Null.
			Assert.True(sparkles == null);
			Assert.NotNull(GameObject.Find("Speedup").transform.FindChild("GlowGood(Clone)"));
			MovePlayerTo(25);
			game.Run("frames 5");
			// Five frames after moving to x 25, the detector reports the player staying inside.
			Assert.True(GameObject.Find("PlayerDetector").GetComponent<PlayerDetector>().IsStaying);
		}
	}

	[Fact]
	public void OnomatopoeiaRisesAndGoes()
	{
		using (Game game = new Game())
		{
			// Fourteen frames after world 1-1 is chosen, the onomatopoeia clone is present; it
			// rises over 20 frames and is destroyed within 90 more.
			game.ToMainMenu().Run("tap Home_Story", "frames 120", "tap Story_World_1-1", "frames 14");
			GameObject start = GameObject.Find("Onomatopoeia(Clone)");
			float y = start.transform.position.y;
			game.Run("frames 20");
			Assert.True(start.transform.position.y > y);
			game.Run("frames 90");
			Assert.True(start == null);
		}
	}

	[Fact]
	public void QSavesAScreenshotAndTheFPSBoxShows()
	{
		using (Game game = new Game())
		{
			// Q prints a screenshot line and writes exactly one PNG into Screenshots under the
			// game's data path.
			World11(game).Run("key Q", "frames 30");
			Assert.True(game.Printed("Screenshot "));
			Assert.Single(Directory.GetFiles(Path.Combine(game.DataPath, "Screenshots"), "*.png"));
			Assert.True(game.Shows("60.00 FPS"));
		}
	}
}
