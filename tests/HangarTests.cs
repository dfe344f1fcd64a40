/*
 * Drives the hangar scene through the scripted Engine and Input to check stage navigation, the
 * info windows, ship launches and the pause menu. Hangar builds the camera with its five scripts,
 * the four ships and their rise and leave paths, and the four paths that link the stage views,
 * then steps one frame. It also fills cam and nav, which the helpers and asserts read, so each
 * test calls it before anything else. It is called again after a level load to stand for
 * re-entering the hangar. Turn, Near and AtView feed one frame of input and compare the camera's
 * pose within fixed tolerances.
 */
using System;
using System.Linq;
using GameData;
using HangerData;
using UnityEngine;
using Xunit;

public class HangarTests : Game
{
	GameObject cam;
	HangerNavigation nav;

	// The hangar as its scene holds it: a ship 20 units ahead of each stage view, paths bowing outward between views.
	void Hangar()
	{
		// All five hangar scripts sit on one object, and the MainCamera tag makes it the object
		// Camera.main returns.
		cam = Make("Main Camera", typeof(Camera), typeof(HangerNavigation), typeof(HangarMenu), typeof(SelectStage), typeof(SaveGameManager));
		cam.tag = "MainCamera";
		nav = cam.GetComponent<HangerNavigation>();
		var menu = cam.GetComponent<HangarMenu>();
		menu.navCam = cam;
		menu.tutorialStageInfo = "Basic flight";
		menu.graveyardStageInfo = "Derelicts";
		menu.pilotInfo = "Ace";
		// One 200 by 250 texture serves as the pilot portrait and all three opponent portraits.
		menu.pilotPortrait = menu.graveyardOpponentPortrait = menu.fleetOpponentPortrait = menu.astFieldOpponentPortrait = new Texture2D(200, 250);
		var select = cam.GetComponent<SelectStage>();
		// Ships are placed from nav's view fields, so nav must already be read from the camera.
		select.tutorialShip = Ship("Tutorial", typeof(TutorialSelect), nav.redCamLoc, nav.redCamRot, false);
		select.graveyardShip = Ship("Graveyard", typeof(GraveyardSelect), nav.blueCamLoc, nav.blueCamRot, false);
		select.fleetShip = Ship("Fleet", typeof(FleetSelect), nav.yellowCamLoc, nav.yellowCamRot, false);
		select.astFieldShip = Ship("AstField", typeof(AstSelect), nav.greenCamLoc, nav.greenCamRot, true);
		// Path i runs from view i through a bowed middle node to view i + 1, and % 4 wraps the
		// last one so Green2Red ends at red; the views must stay in the same order as the path
		// names.
		Vector3[] views = { nav.redCamLoc, nav.blueCamLoc, nav.yellowCamLoc, nav.greenCamLoc };
		string[] paths = { "Red2Blue", "Blue2Yellow", "Yellow2Green", "Green2Red" };
		for (int i = 0; i < 4; i++)
			Path(paths[i], views[i], Bow(views[i], views[(i + 1) % 4]), views[(i + 1) % 4]);
		Engine.Step();
	}

	static Vector3 Bow(Vector3 a, Vector3 b)
	{
		// The midpoint of a and b is pushed 10 units directly away from a fixed centre, so the
		// middle node lies outward; for a midpoint of (18.5, 11.5, 39) the direction is (1, 0, 0)
		// and the result is (28.5, 11.5, 39).
		Vector3 mid = (a + b) / 2, centre = new Vector3(8.5f, 11.5f, 39f);
		return mid + (mid - centre).normalized * 10;
	}

	static void Path(string name, params Vector3[] nodes)
	{
		var path = new GameObject(name).AddComponent<iTweenPath>();
		path.pathName = name;
		path.nodes = nodes.ToList();
	}

	// A ship with its select script, Hover, collider and renderer (on a child of the ship for AstSelect), and its engine hum.
	GameObject Ship(string stage, Type script, Vector3 view, Vector3 look, bool onChild)
	{
		// The ship sits 20 units ahead along the view's forward direction; with look (0, 0, 0)
		// that is view + (0, 0, 20).
		Vector3 at = view + Quaternion.Euler(look) * Vector3.forward * 20;
		// For AstSelect the collider, renderer, Hover and select script go on a child while the
		// audio stays on the parent; the body is what gets returned, so tests reach the hull
		// through transform.parent.
		GameObject ship = Make(stage + "Ship", typeof(AudioSource)), body = onChild ? new GameObject(stage + "Body") : ship;
		ship.audio.clip = new AudioClip("hum", 3);
		ship.audio.loop = true;
		ship.audio.Play();
		if (onChild) body.transform.parent = ship.transform;
		ship.transform.position = at;
		body.AddComponent<BoxCollider>().size = Vector3.one * 4;
		// Two materials, so that Shaders checks each material and not only the first.
		body.AddComponent<Renderer>().materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
		body.AddComponent<Hover>().amplitude = 0.5f;
		body.AddComponent(script);
		AudioClip start = new AudioClip("start", 1), takeoff = new AudioClip("takeoff", 3);
		// Each select script is matched by its own type so both takeoff clips can be set on it.
		switch (body.GetComponent(script)) {
			case TutorialSelect s: s.takeoff_start = start; s.takeoff_sound = takeoff; break;
			case GraveyardSelect s: s.takeoff_start = start; s.takeoff_sound = takeoff; break;
			case FleetSelect s: s.takeoff_start = start; s.takeoff_sound = takeoff; break;
			case AstSelect s: s.takeoff_start = start; s.takeoff_sound = takeoff; break;
		}
		// The rise runs from 3 to 6 units above the ship, and the leave path then heads 100 units
		// along +z from that height.
		Path(stage + "ShipRise", at + Vector3.up * 3, at + Vector3.up * 6);
		Path(stage + "ShipLeave", at + Vector3.up * 6, at + Vector3.up * 6 + Vector3.forward * 100);
		return body;
	}

	static void Near(Vector3 expected, Vector3 actual, float within = 0.5f)
	{
		// The distance must be strictly below within, which defaults to 0.5 units.
		Assert.True(Vector3.Distance(expected, actual) < within, "expected " + expected + " got " + actual);
	}

	static void Turn(float direction)
	{
		// The axis is held for exactly one frame and then zeroed, so it acts as a single press
		// rather than a hold.
		Input.SetAxis("Horizontal", direction);
		Engine.Step();
		Input.SetAxis("Horizontal", 0);
	}

	void AtView(Vector3 location, Vector3 rotation)
	{
		Near(location, cam.transform.position);
		// Rotations are compared as a quaternion angle under one degree, because different Euler
		// triples can describe the same rotation.
		Assert.True(Quaternion.Angle(Quaternion.Euler(rotation), cam.transform.rotation) < 1, "turned " + cam.transform.eulerAngles);
	}

	[Fact]
	public void NavigationTurnsTheCameraAlongThePathsToTheNextStageView()
	{
		Hangar();
		AtView(nav.redCamLoc, nav.redCamRot);
		Assert.False(LevelState.inStageTransition);

		// Left from the tutorial: Green2Red reversed over 2 s, the new stage set at once.
		Turn(-1);
		Assert.Equal(LevelState.Stages.UNKNOWN, LevelState.currentStage);
		Assert.True(Drawn("Asteroid Field"));
		Engine.Run(1.02f);
		// At 1.02 s into the 2 s move, the camera is within one unit of the bowed middle node
		// between red and green.
		Near(Bow(nav.redCamLoc, nav.greenCamLoc), cam.transform.position, 1);
		Assert.False(Drawn("Asteroid Field"));
		Engine.Run(2);
		AtView(nav.greenCamLoc, nav.greenCamRot);

		// The right nav button goes back along Green2Red; a click mid-way lands on the view in 1 s.
		Click("HangarNavButtonRight");
		Assert.Equal(LevelState.Stages.TUTORIAL, LevelState.currentStage);
		Engine.Run(0.4f);
		Engine.ClickAt(new Vector2(10, 10));
		Engine.Run(1);
		AtView(nav.redCamLoc, nav.redCamRot);
		Assert.False(LevelState.inStageTransition);

		// Another move mid-way does not chain: it finishes the first in 1 s.
		Turn(1);
		Engine.Run(0.4f);
		Turn(-1);
		// A left turn during a right move leaves the stage at GRAVEYARD, and the camera still ends
		// at blue.
		Assert.Equal(LevelState.Stages.GRAVEYARD, LevelState.currentStage);
		Engine.Run(1);
		AtView(nav.blueCamLoc, nav.blueCamRot);
	}

	[Fact]
	public void InfoWindowsShowTheStageTheBestTimeAndThePilot()
	{
		GameState.bestGraveyardTime = 125.7f;
		LevelState.currentStage = LevelState.Stages.GRAVEYARD;
		Hangar();
		// 125.7 s is drawn as 2:05, that is 125 whole seconds as 2 minutes and 5 seconds.
		Assert.True(Drawn("Graveyard") && Drawn("Stage Information") && Drawn("2:05") && Drawn("Derelicts"));
		Click("View Opponent Info");
		Assert.True(Drawn("Opponent Information") && Drawn("Nova Jackal"));
		Assert.False(Drawn("Stage Information"));
		Click("View Stage Info");
		Assert.True(Drawn("Stage Information"));

		Turn(-1);
		Engine.Run(3);
		// The tutorial's best time, still at its start-up value, is drawn as "----".
		Assert.True(Drawn("Tutorial") && Drawn("----") && Drawn("Basic flight"));
		Click("View Pilot Info");
		Assert.True(Drawn("Pilot Information") && Drawn("Commander Hawk") && Drawn("Ace"));
	}

	static void Shaders(GameObject ship, string shader)
	{
		Assert.All(ship.renderer.materials, m => Assert.Equal(shader, m.shader.name));
	}

	/// <summary>
	/// Every sound played except the engine hum, in play order.
	/// </summary>
	static string[] Launched() { return Engine.Sounds.Where(s => s != "hum").ToArray(); }

	[Fact]
	public void ConfirmOrAClickLaunchesTheShipAndItsStageActivatesWhenTheFadeEnds()
	{
		Hangar();
		GameObject ship = cam.GetComponent<SelectStage>().tutorialShip;
		Vector3 at = ship.transform.position;
		// Confirm is held for one frame only.
		Input.SetButton("Confirm", true);
		Engine.Step();
		Input.SetButton("Confirm", false);
		Assert.False(ship.GetComponent<Hover>().enabled);
		Assert.Equal(new[] { "start" }, Launched());
		Assert.True(Drawn("Loading..."));
		Engine.Run(4);
		Assert.True(Quaternion.Angle(Quaternion.Euler(270, 180, 0), ship.transform.rotation) < 1);
		Near(at + Vector3.up * 4.9f, ship.transform.position);
		Engine.Run(2.1f);
		Assert.Equal(new[] { "start", "takeoff" }, Launched());
		Assert.False(ship.audio.isPlaying);
		Engine.Run(1.8f);
		// At 7.9 s the fade is nearly opaque but no level has loaded yet; 0.2 s later Tutorial
		// loads.
		Assert.True(ship.transform.position.z > at.z + 25);
		Assert.True(iTween.cameraFade.GetComponent<GUITexture>().color.a > 0.9f);
		Assert.Empty(Engine.LevelLoads);
		Engine.Run(0.2f);
		Assert.Equal("Tutorial", Application.loadedLevelName);

		// Back in the hangar, one move left faces the asteroid field; the mouse over its ship outlines it.
		Hangar();
		Turn(-1);
		Engine.Run(3);
		ship = cam.GetComponent<SelectStage>().astFieldShip;
		Transform hull = ship.transform.parent;
		at = hull.position;
		// (960, 540) is the centre of the 1920 by 1080 screen set in Game's constructor, where the
		// ship lies straight ahead.
		Input.SetMousePosition(new Vector3(960, 540));
		Engine.Step();
		Shaders(ship, "Outlined/Silhouetted Diffuse");
		Input.SetMousePosition(Vector3.zero);
		Engine.Step();
		Shaders(ship, "Diffuse");
		// A click launches the ship just as Confirm does, and it clears the outline.
		Engine.ClickAt(new Vector2(960, 540));
		Shaders(ship, "Diffuse");
		Assert.False(ship.GetComponent<Hover>().enabled);
		Engine.Run(6.1f);
		Assert.True(hull.position.y > at.y + 5);
		Assert.False(hull.audio.isPlaying);
		Engine.Run(2);
		// LevelLoads keeps every load made since the engine was reset, so both launches appear in
		// it.
		Assert.Equal(new[] { "Tutorial", "AstField" }, Engine.LevelLoads);
	}

	[Fact]
	public void MenuPausesResumesSavesOptionsAndLeaves()
	{
		Hangar();
		Engine.Press("Menu");
		Assert.Equal(GameState.State.MENU, GameState.status);
		Assert.True(Drawn("Resume") && !Drawn("Tutorial"));
		Engine.Press("Menu");
		Assert.Equal(GameState.State.PLAYING, GameState.status);

		Engine.Press("Menu");
		Click("Quit to Desktop");
		Assert.True(Drawn("Quit to desktop?"));
		Click("No");
		Click("Main Menu");
		Assert.True(Drawn("Quit to the main menu?"));
		Click("Yes");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(GameState.State.PLAYING, GameState.status);
		Assert.False(Engine.QuitRequested);

		// Options: text speed to Fast, confirmations off (the last toggle); Okay writes the prefs.
		Hangar();
		Engine.Press("Menu");
		Click("Options");
		Click("Normal");
		Click("");
		Click("Okay");
		Assert.Equal(2, PlayerPrefs.GetInt("textSpeed"));
		Assert.Equal(0, PlayerPrefs.GetInt("showConfirmationPopups"));
		Assert.Equal(1, PlayerPrefs.GetInt("showTips"));
		Click("Main Menu");
		// Both loads are level "0": the first follows the Yes on the confirmation, and the second
		// comes straight from Main Menu because confirmations were turned off.
		Assert.Equal(new[] { "0", "0" }, Engine.LevelLoads);

		Hangar();
		Engine.Press("Menu");
		Click("Quit to Desktop");
		Assert.True(Engine.QuitRequested);
	}
}
