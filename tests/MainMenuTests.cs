/*
 * Builds the main menu scene on one camera and drives it with clicks, keys and typed text,
 * checking the PlayerPrefs and GameState values it writes and the level it loads. Tests that need
 * a save put the values into PlayerPrefs or GameState before calling MainMenuScene, whose single
 * step lets the scripts start with those values in place. One test writes an asteroid-field record
 * through the timer scripts, resets GameState by hand, and reads the record back with Continue.
 * The last test drives the separate MainMenuGUI.
 */
using System.Linq;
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

	/// <summary>
	/// The click lands at the given fraction of the slider's width, along its vertical middle;
	/// share 0.25 on a slider starting at x = 100 with width 200 clicks at x = 150.
	/// </summary>
	static void ClickSlider(Rect slider, float share) { Engine.ClickAt(new Vector2(slider.xMin + slider.width * share, slider.center.y)); }

	[Fact]
	public void OptionsSaveTheSettingsAndControlsCreditsMenuAndQuitWork()
	{
		GameObject camera = MainMenuScene();
		// With no saved profile, Continue is not drawn.
		Assert.False(Drawn("Continue"));
		Click("Options");
		Rect[] sliders = Engine.Drawn.Where(d => d.Kind == "Slider").Select(d => d.Rect).ToArray();
		ClickSlider(sliders[0], 0.25f);
		ClickSlider(sliders[1], 0.75f);
		foreach (string speed in new[] { "Normal", "Fast", "Instant", "Normal" })
			Click(speed);
		// The first toggle drawn is clicked once, which leaves showTips at 0 and
		// showConfirmationPopups at 1.
		Engine.ClickAt(Engine.Drawn.First(d => d.Kind == "Toggle").Rect.center);
		Click("Okay");

		// Values are compared to three decimals because a click position becomes a float slider
		// value.
		Assert.Equal(0.25f, camera.audio.volume, 3);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("bgMusicVolume"), 3);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("fxVolume"), 3);
		Assert.Equal(2, PlayerPrefs.GetInt("textSpeed"));
		Assert.Equal(0, PlayerPrefs.GetInt("showTips"));
		Assert.Equal(1, PlayerPrefs.GetInt("showConfirmationPopups"));

		Click("Controls");
		Assert.True(Drawn("SPACE - Brake"));
		Click("Back");
		Click("Credits");
		Assert.True(Drawn("Programming: All"));
		Engine.Press("Menu");
		Click("New Game");
		Click("Start");
		// Menu steps back from the name entry to the Start screen.
		Engine.Press("Menu");
		Assert.True(Drawn("Start"));
		Assert.False(Drawn("Create"));
		Engine.Press("Menu");
		Click("Quit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void NewGameWithABlankNameCreatesUNOwenAndLoadsTheHangar()
	{
		MainMenuScene();
		Click("New Game");
		Assert.True(Drawn("Start"));
		Click("Start");
		Click("Rookie");
		// Seven backspaces are enough to empty the field that "Rookie" puts there.
		Input.Type("\b\b\b\b\b\b\b");
		Engine.Step();
		Assert.True(Drawn(""));
		Click("Create");

		// A blank name becomes U.N. Owen.
		Assert.Equal("U.N. Owen", GameState.profileName);
		Assert.Equal(GameState.State.PLAYING, GameState.status);
		Assert.Equal("Hanger", Application.loadedLevelName);
	}

	[Fact]
	public void NewGameOverASavedProfileAsksFirstAndCreateWipesTheSave()
	{
		PlayerPrefs.SetString("profileName", "Hawk");
		PlayerPrefs.SetFloat("bestFleetTime", 80f);
		GameState.fleetCompleted = GameState.astFieldCompleted = true;
		GameState.bestFleetTime = 80f;
		GameState.bestAstFieldTime = 95f;
		MainMenuScene();
		Click("New Game");
		Assert.True(Drawn("Confirm New Game"));
		Click("Cancel");
		Assert.True(Drawn("Options"));
		Click("New Game");
		Click("Continue");
		Click("Start");
		Click("Rookie");
		Input.Type("\b\b\b\b\b\b  Nova ");
		Engine.Step();
		Click("Create");

		Assert.False(PlayerPrefs.HasKey("profileName") || PlayerPrefs.HasKey("bestFleetTime"));
		Assert.False(GameState.fleetCompleted || GameState.astFieldCompleted);
		Assert.Equal(0f, GameState.bestFleetTime + GameState.bestAstFieldTime);
		Assert.Equal("Nova", GameState.profileName);
		Assert.Equal("Hanger", Application.loadedLevelName);
	}

	[Fact]
	public void ContinueReadsTheSavedProfileBackAndLoadsTheHangar()
	{
		PlayerPrefs.SetString("profileName", "Hawk");
		PlayerPrefs.SetFloat("bestTutorialTime", 61.5f);
		// A stored text speed of 3 is read back as INSTANT.
		PlayerPrefs.SetInt("textSpeed", 3);
		PlayerPrefs.SetInt("showTips", 0);
		PlayerPrefs.SetInt("showConfirmationPopups", 0);
		PlayerPrefs.SetFloat("bgMusicVolume", 0.5f);
		PlayerPrefs.SetFloat("fxVolume", 0.3f);
		MainMenuScene();
		Click("Continue");

		Assert.Equal("Hawk", GameState.profileName);
		Assert.Equal(61.5f, GameState.bestTutorialTime);
		// A saved tutorial time alone is enough for the tutorial to count as completed.
		Assert.True(GameState.tutorialCompleted);
		Assert.False(GameState.graveyardCompleted || GameState.fleetCompleted);
		Assert.Equal(GameState.TextSpeedOptions.INSTANT, GameState.textSpeed);
		Assert.False(GameState.showTips || GameState.showConfirmationPopups);
		Assert.Equal(0.5f, GameState.bgMusicVolume);
		Assert.Equal(0.3f, GameState.fxVolume);
		Assert.Equal(GameState.State.PLAYING, GameState.status);
		Assert.Equal("Hanger", Application.loadedLevelName);
	}

	[Fact]
	public void AnAsteroidFieldRecordSavedAtTheFinishComesBackOnContinueWithTheEffectsVolume()
	{
		GameState.profileName = "Hawk";
		GameState.fxVolume = 0.4f;
		GameObject timer = Make("Timer", typeof(Timer), typeof(AstFieldTimerManager), typeof(SaveGameManager));
		timer.GetComponent<AstFieldTimerManager>().timer = timer;
		Engine.Step();
		// Trigger starts the timer, 42 s pass, and WIN ends the run, which saves the time as a
		// record.
		timer.SendMessage("Trigger");
		Engine.Run(42f);
		GameState.status = GameState.State.WIN;
		Engine.Step();
		Assert.True(Drawn("A new record!"));

		// The game is quit and started again: GameState is back at its start-up values, the save remains.
		Object.Destroy(timer);
		GameState.status = GameState.State.PLAYING;
		GameState.bestAstFieldTime = 0f;
		GameState.astFieldCompleted = false;
		// fxVolume is set to 100 so that only the saved 0.4 can pass the later check.
		GameState.fxVolume = 100f;
		MainMenuScene();
		Click("Continue");

		Assert.InRange(GameState.bestAstFieldTime, 42f, 42.1f);
		Assert.True(GameState.astFieldCompleted);
		Assert.Equal(0.4f, GameState.fxVolume);
		Assert.Equal("Hanger", Application.loadedLevelName);
	}

	[Fact]
	public void AlternateMainMenuLoadsTestSceneOrPongAndQuits()
	{
		Make("Menu", typeof(MainMenuGUI));
		Engine.Step();
		// Quit only sets QuitRequested, so the same menu still takes the Pong click.
		Click("Quit");
		Assert.True(Engine.QuitRequested);
		Click("Pong");
		Assert.Equal("Pong", Application.loadedLevelName);

		Make("Menu", typeof(MainMenuGUI));
		Engine.Step();
		Vector2 newGame = Engine.Drawn.First(d => d.Text == "New Game").Rect.center;
		// The y value is flipped because mouse positions count from the bottom of the screen and
		// GUI rects from the top; the press and the release happen in separate frames.
		Input.SetMousePosition(new Vector3(newGame.x, Screen.height - newGame.y, 0));
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
		Assert.True(Drawn("Loading..."));
		Assert.Equal(new[] { "Pong", "TestScene" }, Engine.LevelLoads);
	}
}
