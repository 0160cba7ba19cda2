/*
 * Exercises the start-up and main menu flow end to end through a Game harness. Each test builds
 * its own Game in a using block and drives it with scripted command strings passed to Run: frame
 * waits, clicks at screen coordinates, labelled button presses and key presses. Tap presses named
 * controls. The tests then check shown text, printed log lines, the focused screen, the loaded
 * scene and the saved data in game.Data. The frame waits between inputs give each screen time to
 * come up before the next input, and the assertions depend on these exact gaps. Relaunch checks
 * what carries over to a later launch.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstRunAsksAboutSignInAndYesSignsInInTheIntro()
	{
		using (Game game = new Game())
		{
			// A fresh Game has no saved sign-in answer, so the first launch is expected to ask;
			// the click and the waits only reach that prompt.
			game.Run("frames 20", "click 100 350", "frames 18");
			Assert.True(game.Shows("Do you want to sign in"));
			game.Run("frames 40", "press Yes!");
			Assert.True(game.Shows("Wonderful!"));
			// Agreeing plays the positive sound cue and sets IsSocialUser in the saved data before
			// any further input.
			Assert.True(game.Find<AudioSource>("GlobalGameScript_SoundPlayer_Good").isPlaying);
			Assert.True(game.Data.IsSocialUser);
			// A click right after the reply leaves it on screen; only after 70 more frames does a
			// click move on to the intro scene.
			game.Run("click 400 240");
			Assert.True(game.Shows("Wonderful!"));
			game.Run("frames 70", "click 400 240");
			Assert.Equal("intro", Application.loadedLevelName);
			Assert.True(game.Printed("Social: signed in"));
		}
	}

	[Fact]
	public void NeverSaysOkayAndALaterLaunchSkipsToTheIntro()
	{
		using (Game game = new Game())
		{
			// Answering Never takes the other branch: no sign-in line is printed, and the relaunch
			// below reaches the intro within two frames, without the prompt.
			game.Run("frames 80", "press Never!", "frames 10");
			Assert.True(game.Shows("Well... okay."));
			game.Run("frames 70", "click 400 240");
			Assert.Equal("intro", Application.loadedLevelName);
			Assert.False(game.Printed("Social: signed in"));
			game.Relaunch();
			game.Run("frames 2");
			Assert.Equal("intro", Application.loadedLevelName);
		}
	}
}

/// <summary>
/// Most tests here start with ToMainMenu; the first test instead walks the start-up route by hand
/// with scripted clicks.
/// </summary>
public class MainMenuTests
{
	[Fact]
	public void IntroGoesFromSplashToCreditsToTheMainMenu()
	{
		using (Game game = new Game())
		{
			// Answer Never, dismiss the reply, then click into the intro; at that point the splash
			// is focused and the intro music has a clip.
			game.Run("frames 110", "press Never!", "frames 70", "click 400 240", "frames 60", "click 400 240");
			Assert.Equal("Focus_Splash", game.Focus);
			Assert.True(game.Printed("LoadLevel intro"));
			Assert.NotNull(game.Find<AudioSource>("Intro").clip);
			game.Run("frames 150", "click 400 240");
			Assert.Equal("Focus_Copyright", game.Focus);
			game.Run("click 400 240");
			Assert.Equal("intro", Application.loadedLevelName);
			game.Run("frames 70", "click 400 240", "frames 2");
			Assert.Equal("main_menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void HomeButtonsFocusTheirScreensAndBackOrEscapeReturns()
	{
		using (Game game = new Game())
		{
			// Yes! is given as the sign-in answer here, unlike the later tests, which call
			// ToMainMenu with no argument.
			game.ToMainMenu("Yes!");
			game.Tap("Home_Controls");
			Assert.Equal("Focus_Controls", game.Focus);
			// Tap takes several control names in order and returns the game, so Run can be
			// chained; opening stats reports the viewed-stats achievement at 100.
			game.Tap("Controls_Back", "Home_Options", "Options_Stats").Run("frames 200");
			Assert.Equal("Focus_Stats", game.Focus);
			Assert.True(game.Shows("Experience Points (XP): 0"));
			Assert.True(game.Printed("Social: ReportProgress ACHIEVEMENT_ID_VIEWED_STATS 100"));
			// Escape goes back from a sub-screen but quits from the home screen; the quitting
			// Escape is sent after a 70-frame wait.
			game.Run("key Escape");
			Assert.Equal("Focus_Home", game.Focus);
			Assert.False(game.Printed("Application.Quit"));
			game.Run("frames 70", "key Escape");
			Assert.True(game.Printed("Application.Quit"));
		}
	}

	[Fact]
	public void StoryWorldButtonLoadsItsWorld()
	{
		using (Game game = new Game())
		{
			// ToWorld(3) loads the intro scene of world 1-3, not the level itself.
			game.ToMainMenu().ToWorld(3);
			Assert.Equal("world_1-3_intro", Application.loadedLevelName);
		}
	}

	[Fact]
	public void SurvivalIsLockedUntilStageThreeThenWarnsOnceAndLoads()
	{
		using (Game game = new Game())
		{
			// On a fresh save the stage is below 3, so Survival shows a lock message naming World
			// 1-2.
			game.ToMainMenu().Tap("Home_Survival");
			Assert.True(game.Shows("beat World 1-2"));
			// A second message goes to the menu's Modal while the lock message is still up; after
			// OK the time scale must be back at 1, so stacked messages must not leave the game
			// paused.
			Object.FindObjectOfType<MainMenu>().GetComponent<Modal>().Show("A second message");
			game.Run("frames 30", "press OK", "frames 70");
			Assert.Equal(1, Time.timeScale);
			Assert.False(game.Shows("beat World 1-2"));
			// At stage 3 the first tap shows the warning and records HasSeenSurvivalModeWarning;
			// the next tap skips it and loads survival_1.
			game.Data.RaiseStageTo(3);
			game.Tap("Home_Survival");
			Assert.True(game.Shows("Survival-Mode is only for"));
			Assert.True(game.Data.HasSeenSurvivalModeWarning);
			game.Run("press OK", "frames 70").Tap("Home_Survival");
			Assert.Equal("survival_1", Application.loadedLevelName);
		}
	}

	[Fact]
	public void LeaderboardsAskToLogInThenShowTheirUI()
	{
		using (Game game = new Game())
		{
			// Achievements asks to log in first when the user is not signed in; after Yes, both
			// buttons print their UI calls.
			game.ToMainMenu().Tap("Home_Achievements");
			Assert.True(game.Shows("the achievements feature"));
			game.Run("press Yes", "frames 70");
			Assert.True(game.Data.IsSocialUser);
			Assert.True(game.Printed("Social: signed in"));
			game.Tap("Home_Leaderboards", "Home_Achievements");
			Assert.True(game.Printed("Social: ShowLeaderboardUI"));
			Assert.True(game.Printed("Social: ShowAchievementsUI"));
		}
	}

	[Fact]
	public void RateAndShareOpenTheirAddresses()
	{
		using (Game game = new Game())
		{
			// Rating sets HasRatedApp; only the start of each opened address is matched.
			game.ToMainMenu().Tap("Home_Rate");
			Assert.True(game.Printed("OpenURL https://play.google.com/store/apps/details?id="));
			Assert.True(game.Data.HasRatedApp);
			game.Tap("Home_Share", "Share_FB", "Share_Twitter", "Share_G+");
			Assert.True(game.Printed("OpenURL https://www.facebook.com/sharer"));
			Assert.True(game.Printed("OpenURL https://twitter.com/intent/tweet"));
			Assert.True(game.Printed("OpenURL https://plus.google.com/share"));
		}
	}

	[Fact]
	public void ResetYesClearsTheSavedGameAndResetNoKeepsIt()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu();
			// XP and a stat are seeded so the reset has something to clear.
			game.Data.XP = 250;
			game.Data.RaiseStat("Knees hurt");
			game.Tap("Home_Options", "Options_Reset");
			Assert.Equal("Focus_Reset", game.Focus);
			// No and Yes both return focus to Options; only Yes clears XP and stats, while
			// StartUpComplete stays set.
			game.Tap("Reset_No");
			Assert.Equal("Focus_Options", game.Focus);
			Assert.Equal(250, game.Data.XP);
			game.Tap("Options_Reset", "Reset_Yes");
			Assert.Equal("Focus_Options", game.Focus);
			Assert.Equal(0, game.Data.XP);
			Assert.Empty(game.Data.Stats);
			Assert.True(game.Data.StartUpComplete);
		}
	}
}

public class SavedGameTests
{
	[Fact]
	public void ALaterLaunchSeesWhatTheFirstSavedOnTheStatsScreen()
	{
		using (Game game = new Game())
		{
			// One Space press in world 4 is the single jump that the stats screen counts after the
			// relaunch.
			game.ToMainMenu().ToWorld(4).Run("key Space", "frames 60");
			game.Data.XP = 150;
			game.Data.Level = 2;
			game.Data.RaiseStageTo(3);
			game.Data.TopSpeed = 2;
			game.Relaunch();
			// The start-up clicks are repeated by hand after the relaunch; the stats text comes
			// from the saved values, e.g. 150 XP at level 2 shows the next level-up at 400 XP.
			game.Run("frames 2", "frames 250", "click 400 240", "frames 70", "click 400 240", "frames 80").Tap("Home_Options", "Options_Stats").Run("frames 240");
			Assert.True(game.Shows("Experience Points (XP): 150"));
			Assert.True(game.Shows("Level: 2"));
			Assert.True(game.Shows("Next Level-Up at 400 XP"));
			Assert.True(game.Shows("Times jumped: 1"));
			// Only the start of the play time is matched, so the exact seconds do not matter.
			Assert.True(game.Shows("Time played: 00:0"));
			Assert.Equal(3, game.Data.Stage);
			Assert.Equal(2, game.Data.TopSpeed);
			Assert.True(game.Data.StartUpComplete);
		}
	}

	[Fact]
	public void MusicFollowsTheScreensAndPausesWithTheLevel()
	{
		using (Game game = new Game())
		{
			game.ToMainMenu();
			// game.Music holds the resource path of the current track; Escape pauses to the
			// silence track, and both Restart and Continue bring the level theme back.
			Assert.Equal("Sounds/Music/mainMenu", game.Music);
			game.ToWorld(4).Run("frames 30");
			Assert.Equal("Sounds/Music/horstTheme", game.Music);
			game.Run("key Escape", "frames 30");
			Assert.Equal("Sounds/silence", game.Music);
			game.Run("press Restart", "frames 60");
			Assert.Equal("Sounds/Music/horstTheme", game.Music);
			game.Run("key Escape", "frames 30");
			Assert.Equal("Sounds/silence", game.Music);
			game.Run("press Continue", "frames 30");
			Assert.Equal("Sounds/Music/horstTheme", game.Music);
		}
	}
}
