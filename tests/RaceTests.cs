/*
 * Drives the race-level scripts through a stepped engine and checks the intro flyover, the
 * countdown that hands control to the player, the race clock with its record saving, and the
 * in-game menu. RaceScene and MenuScene build scenes into the shared fields, which the tests then
 * inspect, so each test must call its builder before it reads camera, player, ship, opponent,
 * timer, hidden or glass. TimerObject links a stage's timer manager to its own object and is
 * shared by the race scenes and the clock tests. Small helpers read the drawn GUI, the camera fade
 * alpha and the clock text, and hold a key for exactly one frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameData;
using UnityEngine;
using Xunit;

public class RaceTests : Game
{
	/// <summary>
	/// Filled by RaceScene, MenuScene and Finish and read by the assertions; Finish replaces timer
	/// on every call.
	/// </summary>
	GameObject camera, player, ship, opponent, timer, hidden, glass;
	/// <summary>
	/// Two distinct materials, so the menu tests can use Assert.Same to check which one the glass
	/// renderer holds while the game is paused and while it runs.
	/// </summary>
	Material normal = new Material(Shader.Find("Glass")), darker = new Material(Shader.Find("Dark Glass"));

	// A race scene as a stage scene holds it, run by the given intro script (made first, so it
	// starts first and holds back the player's and opponent's scripts).
	void RaceScene(Type intro, Type manager)
	{
		// Held as dynamic so the same field assignments below work for whichever intro type the
		// theory passes in.
		dynamic start = Make("Scene Start").AddComponent(intro);
		camera = Make("Main Camera", typeof(Camera), typeof(AudioSource));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 200, -500);
		// Started here so the tests can later check that the countdown stops it and that "flyover"
		// is the first entry in Engine.Sounds.
		camera.audio.clip = new AudioClip("flyover", 60);
		camera.audio.Play();
		player = Make("Player", typeof(CharacterController), typeof(ShipPhysics), typeof(PlayerStatus), typeof(ShipHUD), typeof(FirstPersonCamera));
		player.tag = "Player";
		player.transform.position = new Vector3(50, 0, 20);
		player.GetComponent<ShipHUD>().t_Shields = new Texture[51];
		player.GetComponent<FirstPersonCamera>().playerCamera = Make("Player Camera", typeof(Camera)).camera;
		ship = Make("Ship");
		ship.transform.parent = player.transform;
		ship.layer = LayerMask.NameToLayer("Player");
		opponent = Make("Opponent", typeof(SphereCollider), typeof(AudioSource), typeof(newEnemyAI_WP));
		newEnemyAI_WP ai = opponent.GetComponent<newEnemyAI_WP>();
		ai.shipModel = opponent;
		ai.actualWPList = new List<Transform> { Make("WP1").transform, Make("WP2").transform };
		ai.actualWPList[0].position = new Vector3(0, 0, 5000);
		ai.actualWPList[1].position = new Vector3(0, 0, 9000);
		timer = TimerObject(manager);
		hidden = Make("Asteroids");
		// The flyover runs from z 0 to z 2000 at height 100; the first test's z ranges and its
		// exact end point (0,100,2000) come from these nodes.
		Path("CoursePath", new Vector3(0, 100, 0), new Vector3(0, 100, 2000));
		Path("PlayerViewPath", new Vector3(0, 10, -30), new Vector3(0, 5, -15));
		// After one step the intro has run its start-up, which the first test expects to leave the
		// HUD, the disableAtStart objects and the timer all off.
		start.sceneCamera = camera; start.player = player; start.playerShip = ship; start.opponent = opponent; start.timer = timer;
		start.audioPlayer = Make("Audio Player", typeof(AudioSource));
		start.disableAtStart = new[] { hidden };
		start.raceMusic = new AudioClip("race music", 120);
		start.beep1 = new AudioClip("beep1", 1); start.beep2 = new AudioClip("beep2", 1);
		start.beep3 = new AudioClip("beep3", 1); start.beep4 = new AudioClip("beep4", 1);
		Engine.Step();
	}

	// The timer object: the timer, the stage's timer manager pointing at it, and the save manager.
	static GameObject TimerObject(Type manager)
	{
		// The manager is added by type, so its timer field is set through dynamic; callers pass
		// FleetTimerManager, AstFieldTimerManager or GraveyardTimerManager.
		GameObject go = Make("Timer", typeof(Timer), manager, typeof(SaveGameManager));
		((dynamic)go.GetComponent(manager)).timer = go;
		return go;
	}

	static void Path(string name, params Vector3[] nodes)
	{
		iTweenPath path = Make(name).AddComponent<iTweenPath>();
		// pathName is given the same string as the object's name.
		path.pathName = name;
		path.nodes = nodes.ToList();
	}

	/// <summary>
	/// The HUD counts as shown when Engine.Drawn holds any item of kind Box; Clock returns the last
	/// text drawn in the Timer style, or null if there is none.
	/// </summary>
	static bool Hud() { return Engine.Drawn.Any(d => d.Kind == "Box"); }
	static string Clock() { return Engine.Drawn.Where(d => d.Style == "Timer").Select(d => d.Text).LastOrDefault(); }
	/// <summary>
	/// Alpha of the iTween camera fade texture, where 1 means the texture is opaque.
	/// </summary>
	static float Fade() { return iTween.cameraFade.GetComponent<GUITexture>().color.a; }
	/// <summary>
	/// Space is held for exactly one step and then released, so a script that reads it sees a
	/// single press.
	/// </summary>
	static void AnyKey() { Input.SetKey(KeyCode.Space, true); Engine.Step(); Input.SetKey(KeyCode.Space, false); }
	/// <summary>
	/// Steps up to 200 frames until the text is drawn, then asserts, using the text as the failure
	/// message.
	/// </summary>
	static void Until(string text) { for (int i = 0; i < 200 && !Drawn(text); i++) Engine.Step(); Assert.True(Drawn(text), text); }

	/// <summary>
	/// pinX and pinZ offset the opponent from the player at (50,0,20), so (-100,0) pins it at
	/// (-50,0,20). chaseY and chaseZ give where the camera ends after the countdown:
	/// PlayerViewPath's first node (0,10,-30), its last node (0,5,-15), or, for the graveyard, the
	/// camera's starting point (0,200,-500).
	/// </summary>
	[Theory]
	[InlineData(typeof(SceneStart), typeof(FleetTimerManager), -100, 0, 10, -30)]
	[InlineData(typeof(AstFieldSceneStart), typeof(AstFieldTimerManager), 0, 100, 5, -15)]
	[InlineData(typeof(GraveyardSceneStart), typeof(GraveyardTimerManager), -100, 0, 200, -500)]
	public void FlyoverUntilAKeyThenCountdownHandsOverTheRaceAtThreeSeconds(Type intro, Type manager, float pinX, float pinZ, float chaseY, float chaseZ)
	{
		RaceScene(intro, manager);
		Vector3 pinned = player.transform.position + new Vector3(pinX, 0, pinZ);
		Assert.True(Drawn("Press any key to begin"));
		Assert.Equal(1f, Fade());
		Assert.False(Hud() || hidden.activeSelf || timer.activeSelf);
		Assert.Equal(0, ship.layer);
		// At 10 s the camera is partway along CoursePath and the opponent stays pinned; at 21.5 s
		// the camera sits exactly on the path's end, and one second later it is near the start
		// again because the flyover loops.
		Engine.Run(10);
		Assert.InRange(camera.transform.position.z, 100, 1900);
		Assert.Equal(pinned, opponent.transform.position);
		Engine.Run(11.5f);
		Assert.Equal(new Vector3(0, 100, 2000), camera.transform.position);
		Engine.Run(1);
		Assert.InRange(camera.transform.position.z, 0, 100);

		// The key freezes the camera where it is and starts the fade, so 0.3 s later the alpha
		// lies between 0.5 and 1 and the prompt is gone.
		AnyKey();
		Vector3 stopped = camera.transform.position;
		Engine.Run(0.3f);
		Assert.False(Drawn("Press any key to begin"));
		Assert.Equal(stopped, camera.transform.position);
		Assert.InRange(Fade(), 0.5f, 1f);
		// By the time "3" shows, the flyover clip has stopped and only beep1 has been added after
		// it.
		Until("3");
		Assert.False(camera.audio.isPlaying);
		Assert.Equal(new[] { "flyover", "beep1" }, Engine.Sounds);
		// 2.1 s after "3", the count shows "1": the HUD, the hidden asteroids, the ship's layer 8
		// and the player camera parented to the player are all in place, but control and the race
		// timer are still off.
		Engine.Run(2.1f);
		Assert.True(Drawn("1") && Hud() && hidden.activeSelf);
		Assert.Equal(8, ship.layer);
		Assert.Equal(player.transform, player.GetComponent<FirstPersonCamera>().playerCamera.transform.parent);
		Assert.Equal(new Vector3(0, chaseY, chaseZ), camera.transform.position);
		Assert.Equal(pinned, opponent.transform.position);
		Assert.False(GameState.playerControl || timer.activeSelf);
		// At "GO!" control passes to the player; the sound list shows the race music starting just
		// before beep4.
		Until("GO!");
		Assert.True(GameState.playerControl);
		Assert.Equal(new[] { "flyover", "beep1", "beep2", "beep3", "race music", "beep4" }, Engine.Sounds);
		// One second later the opponent has left its pin, "GO!" is no longer drawn and the clock
		// reads 0:01.
		Engine.Run(1);
		Assert.NotEqual(pinned, opponent.transform.position);
		Assert.False(Drawn("GO!"));
		Assert.Equal("0:01", Clock());
	}

	[Theory]
	[InlineData(typeof(SceneStart))]
	[InlineData(typeof(AstFieldSceneStart))]
	[InlineData(typeof(GraveyardSceneStart))]
	public void AFrameThatSpansTheFourthSecondStillHandsOverTheRace(Type intro)
	{
		// The manager type is the same for every intro, because only the hand-over is checked
		// here.
		RaceScene(intro, typeof(GraveyardTimerManager));
		AnyKey();
		Until("3");
		// 2.5 s after "3" control is still off; the single two-second frame below jumps past the
		// three-second hand-over, and the normal frame after it must still enable control, the
		// timer and the opponent AI.
		Engine.Run(2.5f);
		Assert.False(GameState.playerControl);
		Time.timeScale = 100;	// one frame of two seconds
		Engine.Step();
		Time.timeScale = 1;
		Engine.Step();
		Assert.True(GameState.playerControl && timer.activeSelf && opponent.GetComponent<newEnemyAI_WP>().enabled);
	}

	[Theory]
	[InlineData(typeof(SceneStart))]
	[InlineData(typeof(AstFieldSceneStart))]
	[InlineData(typeof(GraveyardSceneStart))]
	public void AKeyJustAfterTheFlyoverLoopsStartsTheRaceAndLaterKeysChangeNothing(Type intro)
	{
		RaceScene(intro, typeof(GraveyardTimerManager));
		// The key arrives after 21 s of flyover; a second key during the countdown must not
		// restart it, since each sound appears only once in the list.
		Engine.Run(21);
		AnyKey();
		Until("3");
		AnyKey();
		Until("GO!");
		Assert.Equal(new[] { "flyover", "beep1", "beep2", "beep3", "race music", "beep4" }, Engine.Sounds);
	}

	[Fact]
	public void TheClockStopsOnWinAndAFirstFinishIsSavedAsTheRecord()
	{
		// Only the timer object is built here, with no race scene; the Trigger message starts the
		// clock.
		timer = TimerObject(typeof(GraveyardTimerManager));
		Engine.Step();
		timer.SendMessage("Trigger");
		Engine.Run(65.3f);
		// 65.3 s is shown as 1:05, minutes and whole seconds with the fraction dropped.
		Assert.Equal("1:05", Clock());
		Assert.False(Drawn("A new record!"));
		// After WIN the clock stays at 1:05 for another 60 s, and a first graveyard finish is
		// saved as the best time, 65.3 to one decimal place, in both GameState and PlayerPrefs.
		GameState.status = GameState.State.WIN;
		Engine.Run(60);
		Assert.Equal("1:05", Clock());
		Assert.True(Drawn("A new record!") && GameState.graveyardCompleted);
		Assert.Equal(65.3f, GameState.bestGraveyardTime, 1);
		Assert.Equal(GameState.bestGraveyardTime, PlayerPrefs.GetFloat("bestGraveyardTime"));
	}

	// A race of the given seconds, ended as given, in a new run.
	void Finish(Type manager, float seconds, GameState.State end)
	{
		// A reset before every race, so each call builds its timer into a new run.
		Engine.Reset(1920, 1080);
		GameState.status = GameState.State.PLAYING;
		timer = TimerObject(manager);
		Engine.Step();
		timer.SendMessage("Trigger");
		Engine.Run(seconds);
		GameState.status = end;
		// Five more seconds let the manager act on the end state before the caller asserts.
		Engine.Run(5);
	}

	[Fact]
	public void OnlyAFasterOrFirstWinIsARecordAndGameOverStopsTheClockWithoutSaving()
	{
		// Fleet and asteroid field both start with a 50 s best. The 60 s fleet win is slower, so
		// no record is shown and the stored value reads 50; the 40 s asteroid-field win is faster,
		// so it becomes the best. The 30 s graveyard game over freezes the clock at 0:30 and saves
		// nothing.
		GameState.fleetCompleted = GameState.astFieldCompleted = true;
		GameState.bestFleetTime = GameState.bestAstFieldTime = 50;
		Finish(typeof(FleetTimerManager), 60, GameState.State.WIN);
		Assert.False(Drawn("A new record!"));
		Assert.Equal(50f, PlayerPrefs.GetFloat("bestFleetTime"));
		Finish(typeof(AstFieldTimerManager), 40, GameState.State.WIN);
		Assert.True(Drawn("A new record!"));
		Assert.Equal(40f, GameState.bestAstFieldTime, 1);
		Finish(typeof(GraveyardTimerManager), 30, GameState.State.GAMEOVER);
		Assert.Equal("0:30", Clock());
		Assert.False(Drawn("A new record!") || GameState.graveyardCompleted || PlayerPrefs.HasKey("profileName"));
	}

	// The race level's camera with the in-game menu, the state manager, the save manager and the music.
	void MenuScene()
	{
		// The menu, the state manager and the save manager all sit on the main camera, whose clip
		// is the race music.
		camera = Make("Main Camera", typeof(Camera), typeof(AudioSource), typeof(IngameMenu), typeof(GameStateManager), typeof(SaveGameManager));
		camera.tag = "MainCamera";
		camera.audio.clip = new AudioClip("race music", 120);
		IngameMenu menu = camera.GetComponent<IngameMenu>();
		menu.winMusic = new AudioClip("win", 5);
		menu.loseMusic = new AudioClip("lose", 5);
		menu.normalGlassMat = normal;
		menu.darkerGlassMat = darker;
		// glass is assigned inside the array so the tests can read its renderer's material.
		menu.glassObjects = new[] { glass = Make("Glass", typeof(Renderer)) };
		Engine.Step();
	}

	[Fact]
	public void MenuPausesResumesQuitsAndRestartsTheLevelAfterConfirmation()
	{
		// Loading Graveyard first makes it the current level, so a confirmed restart is expected
		// to add a second Graveyard load.
		Application.LoadLevel("Graveyard");
		Engine.Step();
		MenuScene();
		Assert.True(camera.audio.isPlaying);
		Assert.Same(normal, glass.renderer.material);
		// Opening the menu sets the time scale to 0, pauses the music and swaps in the darker
		// glass; Resume undoes all three.
		Engine.Press("Menu");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(camera.audio.isPlaying);
		Assert.Same(darker, glass.renderer.material);
		Click("Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(camera.audio.isPlaying && !Drawn("Resume"));
		Assert.Same(normal, glass.renderer.material);
		Engine.Press("Menu");
		Click("Quit to Desktop");
		// Quitting asks first, and the quit request is only set after Yes; on the restart prompt,
		// No loads nothing and Yes reloads the level and leaves the status at PLAYING.
		Assert.True(Drawn("Quit to desktop?") && !Engine.QuitRequested);
		Click("Yes");
		Assert.True(Engine.QuitRequested);
		Engine.Press("Menu");
		Click("Restart Level");
		Assert.True(Drawn("Are you sure you want to restart the level?"));
		Click("No");
		Click("Restart Level");
		Click("Yes");
		Assert.Equal(new[] { "Graveyard", "Graveyard" }, Engine.LevelLoads);
		Assert.Equal(GameState.State.PLAYING, GameState.status);
	}

	[Fact]
	public void TheStateManagerPausesACameraThatPlaysNoMusic()
	{
		// The camera has no AudioSource, yet entering MENU must still set the time scale to 0
		// without throwing.
		Make("Main Camera", typeof(Camera), typeof(GameStateManager)).tag = "MainCamera";
		GameState.status = GameState.State.PLAYING;
		Engine.Step();
		GameState.status = GameState.State.MENU;
		Engine.Step();
		Assert.Equal(0f, Time.timeScale);
		NoExceptions();
	}

	[Fact]
	public void WithoutConfirmationsTheMenuActsAtOnceAndWinOrLoseEndTheRaceWithTheirMusicOnce()
	{
		Application.LoadLevel("Graveyard");
		Engine.Step();
		MenuScene();
		Engine.Press("Menu");
		Click("Options");
		Click("");	// the last untitled control: the confirmation popups toggle
		Click("Okay");
		// The turned-off toggle is saved as 0, and afterwards Quit to Desktop acts on the first
		// click.
		Assert.Equal(0, PlayerPrefs.GetInt("showConfirmationPopups"));
		Click("Quit to Desktop");
		Assert.True(Engine.QuitRequested);
		Engine.Press("Menu");
		// Opening and closing the menu brings the time scale back to 1.
		Engine.Press("Menu");
		Assert.Equal(1f, Time.timeScale);
		// Under GAMEOVER the music stops and the menu key opens nothing.
		GameState.status = GameState.State.GAMEOVER;
		Engine.Step();
		Assert.False(camera.audio.isPlaying);
		Engine.Press("Menu");
		Assert.True(GameState.status == GameState.State.GAMEOVER && !Drawn("Resume"));
		// LOSE shows "You Lose!" with the lose music last, and Restart Level reloads at once with
		// no prompt.
		GameState.status = GameState.State.LOSE;
		Engine.Run(3);
		Assert.True(Drawn("You Lose!") && !Drawn("Resume"));
		Assert.Equal("lose", Engine.Sounds.Last());
		Click("Restart Level");
		Assert.Equal(new[] { "Graveyard", "Graveyard" }, Engine.LevelLoads);

		// In a fresh menu scene, setting WIN before pressing the menu key must keep the status at
		// WIN, show "You Win!", play the win music exactly once, and Exit Level must load Hanger.
		MenuScene();
		GameState.status = GameState.State.WIN;
		Engine.Press("Menu");
		Engine.Run(3);
		Assert.Equal(GameState.State.WIN, GameState.status);
		Assert.True(Drawn("You Win!") && !Drawn("Resume"));
		Assert.Equal(1, Engine.Sounds.Count(s => s == "win"));
		Assert.Equal("win", Engine.Sounds.Last());
		Click("Exit Level");
		Assert.Equal("Hanger", Engine.LevelLoads.Last());
	}
}
