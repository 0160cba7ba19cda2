using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstRunAsksAboutSignInAndYesSignsInInTheIntro()
	{
		using (Game game = new Game())
		{
			game.Run("frames 20", "click 100 350", "frames 18");
			Assert.True(game.Shows("Do you want to sign in"));
			game.Run("frames 40", "press Yes!");
			Assert.True(game.Shows("Wonderful!"));
			Assert.True(game.Data.IsSocialUser);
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
