/*
 * Plays whole runs of the game through the Game helper. Each test launches it with a fresh
 * saved-data folder, clicks through to the main menu and into a story world or survival mode, then
 * advances frames and sends taps, holds, keys and presses. Results are checked through drawn text,
 * the lines the engine printed, the shared GameData and objects found in the scene by name. Engine
 * state is static, so the tests run one at a time, and each disposes its Game to restore printing
 * and delete its folder.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Looked up by name on every use, so after a restart or level load it returns the Player of
	/// the current scene.
	/// </summary>
	static Player Player { get { return GameObject.Find("Player").GetComponent<Player>(); } }

	[Fact]
	public void PlayerWalksJumpsThrowsBrakesAndTurnsAtTheWall()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu().ToWorld(4);
			Assert.Equal("Start!", game.Find<TextMesh>("Onomatopoeia(Clone)").text);
			float x = Player.transform.position.x;
			// The on-screen Jumping button is pressed by projecting its world position through the
			// main camera and holding the mouse there. Twenty frames of holding must fill the jump
			// meter past half and draw its bar.
			Vector3 jumping = Camera.main.WorldToScreenPoint(GameObject.Find("Jumping").transform.position);
			Engine.SetMouse(true, jumping);
			game.Run("frames 20");
			Assert.True(Camera.main.GetComponent<HUD>().JumpMeterFill > 0.5f);
			Assert.Contains(Engine.DrawList, c => c.texture == "Textures/GUI/jump_bar");
			// Releasing launches the jump: 15 frames later the player is above 1.3 and more than
			// 0.5 right of where it started.
			Engine.SetMouse(false, jumping);
			game.Run("frames 15");
			Assert.True(Player.transform.position.y > 1.3f);
			Assert.True(Player.transform.position.x > x + 0.5f);
			// With the weapon left as a fresh launch saves it, a tap on Targeting throws a Letter.
			game.Run("frames 60", "tap Targeting");
			Assert.NotNull(GameObject.Find("Letter(Clone)"));
			// Holding Braking for 30 frames must slow the forward speed below 0.3.
			game.Run("hold Braking 30");
			Assert.True(Player.rigidbody.velocity.x < 0.3f);
			game.Run("frames 500");
			Assert.Equal(Direction.right, Player.Direction);
			game.Run("hold Braking 10", "frames 12");
			// Hurt is started directly, and 60 frames later the player must be free to walk again.
			Player.StartCoroutine("Hurt", 1);
			game.Run("frames 60");
			Assert.True(Player.IsAllowedToWalk);
		}
	}

	[Fact]
	public void ParcelSeedsThreeGlassesWhenItHitsTheWall()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu().ToWorld(4);
			// Weapon 2 makes the throw a Parcel. Within 300 frames it must be gone and three
			// fragile objects counted as broken.
			game.Data.Weapon = 2;
			game.Run("frames 60", "tap Targeting");
			Assert.NotNull(GameObject.Find("Parcel(Clone)"));
			game.Run("frames 300");
			Assert.Null(GameObject.Find("Parcel(Clone)"));
			Assert.Equal(3, game.Data.Stats["Fragile objects broken"]);
		}
	}

	[Fact]
	public void PauseMenuContinuesRestartsAndQuits()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu().ToWorld(4).Run("key Escape", "frames 40");
			Assert.True(game.Shows("In-Depth Information for Nerds"));
			// The pause menu stops time by setting the scale near zero, and Continue must bring it
			// back to exactly 1.
			Assert.True(Time.timeScale < 0.001f);
			game.Run("press Continue", "frames 5");
			Assert.Equal(1, Time.timeScale);
			game.Run("frames 60", "click 764 432", "frames 40");
			Assert.True(game.Shows("Points until Level-Up: 100"));
			game.Run("press Restart", "frames 60");
			// One LoadLevel line came from entering the world and one from Restart, so two are
			// expected.
			Assert.Equal(2, game.Output.FindAll(l => l == "LoadLevel world_1-4_intro").Count);
			game.Run("key Escape", "frames 40", "press Quit", "frames 2");
			Assert.Equal("main_menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void RageButtonSendsTheReportOrAsksToRate()
	{
		using (Game game = new Game())
		{
			// The rage icon is reached from the pause menu. Yes sends a GET naming the current
			// level, while No offers rating instead.
			game.ToMainMenu().ToWorld(4).Run("key Escape", "frames 40", "click 80 80", "frames 30");
			Assert.True(game.Shows("You clicked the rage-icon"));
			game.Run("press Yes", "frames 30");
			Assert.True(game.Printed("WWW GET http://localhost/rage_report?level=world_1-4_intro"));
			Assert.True(game.Shows("Thank you for your feedback"));
			game.Run("press OK", "frames 30", "click 80 80", "frames 30", "press No", "frames 30");
			Assert.True(game.Shows("rate this app"));
			game.Run("press Yes", "frames 5");
			Assert.True(game.Data.HasRatedApp);
		}
	}

	[Fact]
	public void DeathShowsTheScreenAndTryAgainRestartsInPlace()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu().ToWorld(4).Run("frames 120");
			// Zero energy must kill the player within 240 frames. Try Again must restore 5 energy,
			// put the player back near the start and unpause, with its button gone.
			game.Data.Energy = 0;
			game.Run("frames 240");
			Assert.True(Player.Dead);
			Assert.True(game.Shows("Nervous breakdown!"));
			Assert.Equal(1, game.Data.Stats["Nervous breakdowns"]);
			game.Run("press Try Again", "frames 5");
			Assert.False(Player.Dead);
			Assert.Equal(5, game.Data.Energy);
			Assert.True(Player.transform.position.x < 1);
			Assert.Equal(1, Time.timeScale);
			Assert.False(game.Shows("Try Again"));
			game.Data.Energy = 0;
			game.Run("frames 240", "press Main Menu", "frames 2");
			Assert.Equal("main_menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void FinishRaisesTheStageReportsAndOffersTheNextWorld()
	{
		using (Game game = new Game())
		{
			// After answering Yes! at startup, 1400 frames must be enough to reach the finish of
			// world 1-4, which raises the stage to 5.
			game.ToMainMenu("Yes!").ToWorld(4).Run("frames 1400");
			Assert.True(game.Shows("Yeah! You've beaten <color=#aacf57>World 1-4</color>!"));
			Assert.Equal(5, game.Data.Stage);
			Assert.True(game.Printed("Social: ReportProgress ACHIEVEMENT_ID_WORLD_1-4 100"));
			Assert.True(game.Printed("Social: ReportScore LEADERBOARD_ID_WORLD_1-4"));
			Assert.True(game.Shows("Leaderboards"));
			game.Run("press Next World", "frames 2");
			Assert.Equal("world_1-5_intro", Application.loadedLevelName);
		}
	}
}

public class LevelKindTests
{
	static Player Player { get { return GameObject.Find("Player").GetComponent<Player>(); } }

	[Fact]
	public void LettersIntoMailboxesCountAndAFullMailboxFliesOffAndTheGoalFinishes()
	{
		using (Game game = new Game())
		{
			// Each Targeting tap throws a letter into the mailbox. After the third, the mailbox is
			// lifted above 1.5 and is counted as destroyed 160 frames later. The fourth throw
			// brings deliveries to 4 and finishes the level.
			game.ToMainMenu().ToWorld(2).Run("frames 30", "tap Targeting", "frames 60");
			Assert.True(game.Shows("1 of 4 delivered"));
			game.Run("frames 30", "tap Targeting", "frames 60", "tap Targeting", "frames 20");
			Assert.True(game.Shows("3 of 4 delivered"));
			Assert.True(GameObject.Find("Mailbox").transform.position.y > 1.5f);
			game.Run("frames 160");
			Assert.Equal(1, game.Data.Stats["Mailboxes destroyed"]);
			game.Run("tap Targeting", "frames 200");
			Assert.True(game.Shows("Yeah! You've beaten"));
			Assert.Equal(4, game.Data.Stats["Letters delivered"]);
		}
	}

	[Fact]
	public void PointsPastNextLevelXPRaiseTheLevelAndTheChosenAbilityUntilTheCap()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu();
			// XP is set to 99 before play, so the first delivery's points must push it past the
			// next level, giving level 2 and one ability point.
			game.Data.XP = 99;
			game.ToWorld(2).Run("frames 30", "tap Targeting", "frames 60");
			Assert.Equal(2, game.Data.Level);
			Assert.Equal(1, game.Data.AbilityPointsToSpend);
			game.Run("frames 120");
			Assert.True(game.Shows("1 ability points left"));
			// While a point is unspent, Escape must not open the pause menu. Pressing Jump spends
			// the point and raises JumpForce to 2.
			game.Run("key Escape", "frames 30");
			Assert.False(game.Shows("In-Depth Information for Nerds"));
			game.Run("press Jump", "frames 5");
			Assert.Equal(2, game.Data.JumpForce);
			Assert.Equal(0, game.Data.AbilityPointsToSpend);
			Assert.False(game.Shows("ability points left"));
			Assert.Equal(1, Time.timeScale);
			// At level 7 even 10000 XP raises neither the level nor the points, which shows 7 is
			// the cap.
			game.Data.Level = 7;
			game.Data.XP = 10000;
			game.Run("frames 30", "tap Targeting", "frames 60");
			Assert.Equal(7, game.Data.Level);
			Assert.Equal(0, game.Data.AbilityPointsToSpend);
		}
	}

	[Fact]
	public void ChaserAppearsBehindAndRollsThePlayerToPulp()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu().ToWorld(3).Run("frames 60");
			GameObject chaser = GameObject.Find("RollingEnemy(Clone)");
			// The chaser starts behind the player while the camera follows FloatBetweener. After
			// Try Again it must restart more than 5 units behind.
			Assert.True(chaser.transform.position.x < Player.transform.position.x);
			Assert.Equal("FloatBetweener", Camera.main.GetComponent<InGameCam>().target.name);
			game.Run("frames 900");
			Assert.True(Player.Dead);
			Assert.True(game.Shows("You've been rolled to pulp!"));
			game.Run("press Try Again", "frames 5");
			Assert.True(GameObject.Find("RollingEnemy(Clone)").transform.position.x < Player.transform.position.x - 5);
		}
	}

	[Fact]
	public void SurvivalLaysTilesRaisesDifficultyAndFallingEndsIt()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu("Yes!");
			// With the stage raised to 3, the first Survival tap shows a dialog closed with OK.
			// The second tap starts a 600-frame run that must raise difficulty above 1 and lay
			// tiles.
			game.Data.RaiseStageTo(3);
			game.Tap("Home_Survival").Run("press OK", "frames 70").Tap("Home_Survival").Run("frames 600");
			LevelScriptSurvival level = GameObject.Find("Level").GetComponent<LevelScriptSurvival>();
			Assert.True(level.difficulty > 1);
			Assert.NotNull(GameObject.Find("Tile(Clone)"));
			// Dropping the player to y -20 forces the fall. The end screen, death count,
			// achievement step and score report must all follow within 150 frames.
			Player.transform.position = new Vector3(Player.transform.position.x, -20, 0);
			game.Run("frames 150");
			Assert.True(game.Shows("You fell into the bottomless abyss that is your life."));
			Assert.Equal(1, game.Data.TimesDiedInSurvivalMode);
			Assert.True(game.Printed("Social: IncrementAchievement ACHIEVEMENT_ID_DIED_50_TIMES 1"));
			Assert.True(level.Points > 0 && game.Shows("You scored: " + level.Points + " points"));
			Assert.True(game.Printed("Social: ReportScore LEADERBOARD_ID_SURVIVAL " + level.Points));
			game.Run("press Try Again", "frames 2");
			// Try Again reloads survival_1, so its LoadLevel line appears a second time.
			Assert.Equal(2, game.Output.FindAll(l => l == "LoadLevel survival_1").Count);
		}
	}
}
