/*
 * Drives the game from the splash scene through the title screen to the main menu with taps, then
 * checks the scenes visited, the menu buttons, the control object and that no errors were logged.
 * The second test checks that the splash screen reaches the title screen with no input at all.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TappingThroughTheOpeningReachesTheMainMenu()
	{
		Host.Start();
		Player.LoadScene(Opening.SplashScene);
		Player.RunFor(0.5f);
		Player.Tap(new Vector2(640, 360));
		Player.RunFor(0.5f);
		Player.Tap(new Vector2(640, 360));
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TitleScreen", 2f));
		Player.RunFor(0.5f);
		Player.Tap(new Vector2(640, 360));
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SetUpScene", 3f));
		Player.RunFor(1f);

		Assert.Equal(new[] { "SplashScreen", "TitleScreen", "SetUpScene" }, Player.LoadedScenes);
		Assert.Equal(new[] { "Begin New Course", "Continue Studies", "Free Play", "Safety Information", "Options", "Exit" }, Host.Buttons());
		Assert.Equal("GreyButton", Player.Drawn.Single(d => d.Text == "Continue Studies").Style);
		Assert.NotNull(TamControl.Control);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheSplashScreenMovesOnByItselfAfterItsLogos()
	{
		Host.Start();
		Player.LoadScene(Opening.SplashScene);
		// No tap is given here, so the 15-second limit must cover the whole logo sequence.
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TitleScreen", 15f));
	}
}
