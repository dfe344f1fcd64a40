using GameData;
using UnityEngine;
using Xunit;

public class MainMenuTests : Game
{
	GameObject MainMenuScene()
	{
		GameObject camera = Make("Main Camera", typeof(Camera), typeof(AudioSource), typeof(MenuScript), typeof(GameStateManager), typeof(SaveGameManager));
		camera.tag = "MainCamera";
		Engine.Step();
		return camera;
	}

	[Fact]
	public void NewGameWithABlankNameCreatesUNOwenAndLoadsTheHangar()
	{
		MainMenuScene();
		Click("New Game");
		Assert.True(Drawn("Start"));
		Click("Start");
		Click("Rookie");
		Input.Type("\b\b\b\b\b\b\b");
		Engine.Step();
		Assert.True(Drawn(""));
		Click("Create");

		Assert.Equal("U.N. Owen", GameState.profileName);
		Assert.Equal(GameState.State.PLAYING, GameState.status);
		Assert.Equal("Hanger", Application.loadedLevelName);
	}
}
