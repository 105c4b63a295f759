/*
 * Drives the main menu, intro and end screen through a simulated engine. Each test starts a level
 * with Levels.Start, then advances simulated time with Levels.Run, sometimes clicking a button or
 * holding a key. It then checks what GUI.shown recorded, the stored PlayerPrefs values, the loaded
 * level name or Engine.quit.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScreenTests
{
	[Theory]
	[InlineData("Easy", 0)]
	[InlineData("Normal", 1)]
	[InlineData("Hard", 2)]
	public void MenuStoresTheDifficultyAndLoadsTheIntro(string button, int difficulty)
	{
		Levels.Start("MainMenu", 1);
		Levels.Run(0.02, click: "Play");
		// Clicking Play stores difficulty 0 and a gameEnd key. The selection box appears only on
		// the next frame.
		Assert.Equal(0, PlayerPrefs.GetInt("gameDifficulty"));
		Assert.True(PlayerPrefs.HasKey("gameEnd"));
		Levels.Run(0.02);
		Assert.Contains("box Difficulty Selection", GUI.shown);
		Levels.Run(0.02, click: button);
		Assert.Equal(difficulty, PlayerPrefs.GetInt("gameDifficulty"));
		Assert.Equal("intro", Application.loadedLevelName);
	}

	[Fact]
	public void MenuKeepsStoredValuesShowsCreditsAndHowToPlayAndQuits()
	{
		Levels.Start("MainMenu", 1);
		// gameEnd is set after the menu starts, so the later check shows that visiting Credits
		// keeps the stored value.
		PlayerPrefs.SetInt("gameEnd", 1);
		Levels.Run(0.02, click: "Credits");
		Levels.Run(0.02);
		Assert.Equal(1, PlayerPrefs.GetInt("gameEnd"));
		Assert.Contains("texture credits", GUI.shown);
		Levels.Run(0.02, click: "Back");
		Levels.Run(0.02, click: "How To Play");
		Levels.Run(0.02);
		Assert.Contains("texture howTo", GUI.shown);
		Levels.Run(0.02, click: "Back");
		Levels.Run(0.02, click: "Quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void IntroTurnsItsPagesThenLoadsTheGameOnlyWhenAKeyIsHeldOverASecond()
	{
		Levels.Start("intro", 1);
		// At 4.9 seconds page1 still shows, and 0.2 more seconds crosses five, so pages turn about
		// every five seconds.
		Levels.Run(4.9);
		Assert.Contains("texture page1", GUI.shown);
		Levels.Run(0.2);
		Assert.Contains("texture page2", GUI.shown);
		Levels.Run(5);
		Assert.Contains("texture page3", GUI.shown);
		Levels.Run(5);
		Assert.Equal(new[] { "texture page3", "label Hold any key to continue" }, GUI.shown);
		// Two 0.9-second holds with a released frame between them must not add up. Only an
		// unbroken 1.1-second hold loads mainGame.
		Levels.Run(0.9, "Space");
		Levels.Run(0.02);
		Levels.Run(0.9, "Space");
		Assert.Equal("intro", Application.loadedLevelName);
		Levels.Run(1.1, "Space");
		Assert.Equal("mainGame", Application.loadedLevelName);
	}

	[Fact]
	public void EndScreenPlaysTheEndingOrShowsTheLostPictureThenGoesToTheMenu()
	{
		Levels.Start("EndScreen", 1);
		PlayerPrefs.SetInt("gameEnd", 0);
		Levels.Run(5.1);
		Assert.Contains("texture page2", GUI.shown);
		Levels.Run(10);
		Assert.Equal(new[] { "texture page3", "label Hold any key to continue" }, GUI.shown);
		Levels.Run(1.1, "Space");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// When gameEnd is 1, the end screen shows only the lost picture.
		PlayerPrefs.SetInt("gameEnd", 1);
		Engine.Load("EndScreen");
		Levels.Run(0.02);
		Assert.Equal(new[] { "texture lost" }, GUI.shown);
	}
}
