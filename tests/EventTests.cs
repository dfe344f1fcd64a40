/*
 * Scenario tests that build small scenes from game components, advance simulated time and input,
 * and check what is drawn, played, moved or destroyed. Each test creates its objects with Make or
 * the local helpers and wires their fields. It then moves the player or sends messages and calls
 * Engine.Step, Engine.Run, Engine.Press or Click. Results are read back from Engine.Drawn,
 * Engine.Sounds, Engine.Objects and the GameState flags. The helpers share only the static Away
 * point; Make, Drawn and Click are inherited through Game.
 */
using System.Collections.Generic;
using System.Linq;
using GameData;
using UnityEngine;
using Xunit;

public class EventTests : Game
{
	/// <summary>
	/// Parking spot far from the zones at the origin and along x, so anything placed here starts
	/// outside them.
	/// </summary>
	static readonly Vector3 Away = new Vector3(0, 1000, 0);

	/// <summary>
	/// Returns the component rather than its GameObject so callers can set its fields straight
	/// away.
	/// </summary>
	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	/// <summary>
	/// Length defaults to one second; the juke box songs pass 60 so that they outlast their test.
	/// </summary>
	static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }

	static GameObject Player(params System.Type[] components)
	{
		// Make also attaches the requested components, so each test picks the collider and physics
		// parts that its player needs.
		GameObject player = Make("Player", components);
		// The crate in EventTriggerKeepsItsOnceResetDelayAndPlayerRules has no tag and sets off
		// nothing, so this tag is what the zones' player checks see.
		player.tag = "Player";
		// Starting at Away keeps the player out of every zone until a test moves it in.
		player.transform.position = Away;
		return player;
	}

	// A trigger box whose EventTrigger sends message to targets when the player enters it.
	static EventTrigger Zone(Vector3 at, string message, params GameObject[] targets)
	{
		var box = Add<BoxCollider>("Zone");
		// isTrigger makes the box report overlaps instead of blocking, so the player can pass
		// through it.
		box.isTrigger = true;
		box.transform.position = at;
		var trigger = box.gameObject.AddComponent<EventTrigger>();
		// triggerName is the message sent to each target, such as "Trigger" or "TriggerSound".
		trigger.triggerName = message;
		trigger.targets = targets;
		// With playerOnly set, only the tagged player counts as an entry.
		trigger.playerOnly = true;
		return trigger;
	}

	/// <summary>
	/// Stepping once at Away and once at the target makes every call a fresh entry, even when the
	/// object was already inside. For example, two Enter(player, a) calls in a row give two
	/// entries, and the triggerOnce rule must ignore the second.
	/// </summary>
	static void Enter(GameObject go, Vector3 at)
	{
		go.transform.position = Away;
		Engine.Step();
		go.transform.position = at;
		Engine.Step();
	}

	/// <summary>
	/// The clip's name doubles as the object's name and as the entry it leaves in Engine.Sounds,
	/// which lets tests tell speakers apart.
	/// </summary>
	static GameObject Speaker(string clip)
	{
		var speaker = Make(clip, typeof(AudioSource), typeof(SoundTrigger)).GetComponent<SoundTrigger>();
		speaker.sound = Clip(clip);
		// The speaker plays through its own AudioSource.
		speaker.soundPlayer = speaker.audio;
		return speaker.gameObject;
	}

	static (bool, bool, bool, bool) Control()
	{
		// Order is control, look, strafe, accelerate; each tutorial page is checked against a
		// tuple in this order.
		return (GameState.playerControl, GameState.playerLook, GameState.playerStrafe, GameState.playerAccelerate);
	}

	// The values seen, each run of equal values once.
	static List<T> Runs<T>(List<T> seen) { return seen.Where((v, i) => i == 0 || !v.Equals(seen[i - 1])).ToList(); }

	static void Near(Vector3 expected, Vector3 actual, float within = 2)
	{
		// The default tolerance of 2 units allows for path followers that are checked partway
		// through a move.
		Assert.True(Vector3.Distance(expected, actual) < within, expected + " != " + actual);
	}

	/// <summary>
	/// Runs the chain Training, then Race, then Go through a trigger zone and checks which controls
	/// each tutorial page grants.
	/// </summary>
	[Fact]
	public void TutorialsOpenOnEntryTypeGateEachStepAndTriggerTheirTargets()
	{
		Make("Camera", typeof(Camera)).tag = "MainCamera";
		GameObject player = Player(typeof(CharacterController), typeof(ShipPhysics), typeof(PhysicsController));
		GameObject look = Make("Look target", typeof(Renderer)), hint = Make("Roll hint");
		look.transform.position = new Vector3(100, 0, 100);
		GameObject[] rings = { Make("Ring 1", typeof(Renderer)), Make("Ring 2", typeof(Renderer)) };
		rings[0].transform.position = new Vector3(0, 0, 1000);
		rings[1].transform.position = new Vector3(0, 0, 2000);
		// AngelSpook is reused here as the roll tip; its hint object must be active once the
		// welcome pages are passed.
		var tip = Add<AngelSpook>("Roll tip");
		tip.enableWhileActive = new[] { hint };
		tip.disableWhileActive = new GameObject[0];
		var go = Add<WaypointTutorial>("Go");
		go.windowName = "Go";
		go.textElements = new[] { "Race!" };
		var race = Add<WaypointTutorial>("Race tutorial");
		race.player = player;
		race.windowName = "Race";
		race.textElements = new[] { "Rings.", "Arrow.", "Reach them all.", "Done." };
		race.waypoints = rings;
		// Finishing or skipping Race opens the Go window.
		race.targets = new[] { go.gameObject };
		race.allowSkip = true;
		var tutorial = Add<MovementTutorial>("Tutorial");
		tutorial.player = player;
		tutorial.windowName = "Training";
		tutorial.textElements = new[] { "Welcome, pilot.", "Look.", "Strafe.", "Fly!" };
		tutorial.lookTargets = new[] { look };
		tutorial.rollTipTarget = tip.gameObject;
		// Closing Training opens Race.
		tutorial.target = race.gameObject;
		tutorial.checkTexture = new Texture2D(20, 20);
		Zone(Vector3.zero, "Trigger", tutorial.gameObject);
		Engine.Step();
		// The player is still at Away, so one step must not open the window.
		Assert.False(Drawn("Training (1/4)"));

		player.transform.position = Vector3.zero;
		// After 0.55 s the test expects the window title, only the opening letters of the first
		// page, and player control taken away.
		Engine.Run(0.55f);
		Assert.True(Drawn("Training (1/4)") && Drawn("Welco") && !GameState.playerControl);
		// The first Confirm completes the page text and the second moves on to the look page.
		Engine.Press("Confirm");
		Assert.True(Drawn("Welcome, pilot."));
		Engine.Press("Confirm");
		Assert.True(Drawn("Targets: 0/1") && hint.activeSelf);
		// Only control and look are granted on the look page.
		Assert.Equal((true, true, false, false), Control());

		// The look target at (100, 0, 100) is 45 degrees right of +z. A yaw of 33 degrees leaves
		// it 12 degrees off and it doesn't count; 37 degrees leaves 8 degrees and it does.
		player.transform.rotation = Quaternion.Euler(0, 33, 0);
		Engine.Step(2);
		Assert.True(look.renderer.enabled && !Drawn("Next"));
		player.transform.rotation = Quaternion.Euler(0, 37, 0);
		Engine.Step(2);
		Assert.True(Drawn("Targets: 1/1") && Drawn("Next") && !look.renderer.enabled);
		Rect window = Engine.Drawn.Single(d => d.Kind == "Window").Rect, next = Engine.Drawn.Single(d => d.Text == "Next").Rect;
		// The Next button must fit inside the 200-high window.
		Assert.True(window.height == 200 && next.y > window.y && next.yMax <= window.yMax, window + " holds " + next);
		Click("Next");
		// The strafe page swaps look for strafe.
		Assert.Equal((true, false, true, false), Control());

		int ticked = 0;
		// Each of the four directions is held for one second and must add exactly one check mark.
		// Horizontal is zeroed first so the vertical rounds carry no leftover sideways input;
		// later Vertical values simply overwrite earlier ones.
		foreach (var (axis, value) in new[] { ("Horizontal", 1f), ("Horizontal", -1f), ("Vertical", 1f), ("Vertical", -1f) }) {
			Assert.False(Drawn("Next"));
			Input.SetAxis("Horizontal", 0);
			Input.SetAxis(axis, value);
			Engine.Run(1);
			Assert.Equal(++ticked, Engine.Drawn.Count(d => d.Texture == tutorial.checkTexture));
		}
		// Vertical input is cleared before Next, and the last page grants full control.
		Input.SetAxis("Vertical", 0);
		Click("Next");
		Assert.Equal((true, true, true, true), Control());
		Click("Close");
		// Close must end Training and open Race on its first page.
		Assert.True(Drawn("Race (1/4)") && !Drawn("Training (4/4)"));

		Click("Next");
		Click("Next");
		// Next, Next and Prev land on page two, where Next must be offered without any task.
		Click("Prev");
		Assert.True(Drawn("Arrow.") && Drawn("Next"));
		Click("Next");
		// Rings sit at z 1000 and 2000. Next must stay hidden until the final move to z 1930 has
		// reached both.
		foreach (float z in new[] { 870f, 930, 1930 }) {
			Assert.False(Drawn("Next"));
			player.transform.position = new Vector3(0, 0, z);
			Engine.Step(2);
		}
		// Reached rings are hidden.
		Assert.False(rings[0].renderer.enabled || rings[1].renderer.enabled);
		Assert.True(Drawn("Next") && Engine.Drawn.Any(d => d.Text.EndsWith("Waypoints: 2/2")));
		Click("Next");
		// Paging away and back must keep the 2/2 count on page three.
		Click("Prev");
		Assert.True(Drawn("Reach them all.\n\nWaypoints: 2/2") && Drawn("Next"));
		// allowSkip lets Race jump straight to its target window.
		Click("Skip");
		Assert.True(Drawn("Go (1/1)") && !Drawn("Race (3/4)"));
		Click("Close");
		// Holding the left mouse button must now turn the ship, showing that steering came back
		// after the last window closed.
		Quaternion heading = player.transform.rotation;
		Input.SetMouseButton(0, true);
		Engine.Step();
		Assert.True(!Drawn("Go (1/1)") && player.transform.rotation != heading);
	}

	/// <summary>
	/// Walks the player into a zone that starts the angel scare and a scream, then samples the
	/// light every step.
	/// </summary>
	[Fact]
	public void TheAngelAppearsFlickersAndVanishesWhenItsLightGoesOut()
	{
		GameObject player = Player(typeof(SphereCollider), typeof(Rigidbody));
		GameObject angel = Make("Angel", typeof(Renderer)), statue = Make("Statue");
		var light = Add<Light>("Angel light");
		GameObject scare = Make("Scare", typeof(AngelSpook), typeof(AngelSpookyFlicker), typeof(AngelVanish));
		var spook = scare.GetComponent<AngelSpook>();
		spook.enableWhileActive = new[] { angel };
		spook.disableWhileActive = new[] { statue };
		spook.appearTime = 2.5f;
		scare.GetComponent<AngelSpookyFlicker>().angelLight = light;
		scare.GetComponent<AngelVanish>().angel = angel;
		scare.GetComponent<AngelVanish>().angelLight = light;
		// A second EventTrigger on the same zone object means one entry both starts the scare and
		// plays the scream.
		var scream = Zone(Vector3.zero, "Trigger", scare).gameObject.AddComponent<EventTrigger>();
		scream.triggerName = "TriggerSound";
		scream.targets = new[] { Speaker("scream") };
		Engine.Step();
		Assert.False(angel.activeSelf);

		player.transform.position = Vector3.zero;
		var seen = new List<float>();
		for (int i = 0; i < 100; i++) {
			Engine.Step();
			// A disabled light is recorded as 0, so its dark stretch forms a single run.
			seen.Add(light.enabled ? light.intensity : 0);
		}
		Assert.Equal(new[] { "scream" }, Engine.Sounds);
		Assert.True(angel.activeSelf && !statue.activeSelf && !angel.renderer.enabled);
		Assert.Equal(new List<float> { 2f, 3.22f, 1f, 2.5f, 1.5f, 0f, 3.22f }, Runs(seen));
		// The light must go out around step 65 and stay dark for about 25 steps.
		Assert.InRange(seen.IndexOf(0), 64, 66);
		Assert.InRange(seen.Count(v => v == 0), 24, 26);
		Engine.Run(0.6f);
		// After 0.6 s more the statue is back and the angel is hidden.
		Assert.True(statue.activeSelf && !angel.activeSelf);
	}

	/// <summary>
	/// Moves the decoy along the two-node "Ambush" path, then fires the flash that clears the
	/// fleet.
	/// </summary>
	[Fact]
	public void TheBigShipFiresAtItsPathEndAndTheFlashRemovesTheFleet()
	{
		var path = Add<iTweenPath>("Path");
		path.pathName = "Ambush";
		path.nodes = new List<Vector3> { Vector3.zero, new Vector3(0, 0, 100) };
		GameObject bigShip = Make("Big ship", typeof(AudioSource)), fleet = Make("Fleet");
		bigShip.transform.position = new Vector3(100, 0, 100);
		var fire = Make("Decoy", typeof(Renderer), typeof(BigShipFireEvent)).GetComponent<BigShipFireEvent>();
		fire.transform.parent = Make("Ambush rig").transform;
		fire.bigShip = bigShip;
		fire.laserShot = Clip("laser");
		fire.laserLine = Make("Laser").transform;
		fire.explosionPrefab = Make("Boom").transform;
		fire.pathName = "Ambush";
		// pathTime 2 puts the decoy at the midpoint (0, 0, 50) one second after Trigger.
		fire.pathTime = 2;
		fire.laserLiveTime = 1;
		var flash = Make("Flash", typeof(AudioSource), typeof(DisappearScreenFlash)).GetComponent<DisappearScreenFlash>();
		flash.objectsToRemove = new[] { bigShip, fleet };
		flash.soundEffect = Clip("warp");
		flash.audioPlayer = flash.audio;
		Engine.Step();
		Assert.False(fire.renderer.enabled);

		fire.SendMessage("Trigger");
		Engine.Run(1);
		Assert.True(fire.renderer.enabled);
		Near(new Vector3(0, 0, 50), fire.transform.position);
		Engine.Run(1.1f);
		Assert.Equal(new[] { "laser" }, Engine.Sounds);
		Assert.False(fire.renderer.enabled);
		// The explosion must land on the path's last node, (0, 0, 100).
		Near(new Vector3(0, 0, 100), Engine.Objects.Single(g => g.name == "Boom(Clone)").transform.position, 0.01f);
		// The laser points from the big ship at (100, 0, 100) toward (0, 0, 100), a direction of
		// (-1, 0, 0), which is Vector3.left.
		Near(Vector3.left, Engine.Objects.Single(g => g.name == "Laser(Clone)").transform.forward, 0.01f);
		Engine.Run(1);
		// One more second, the laserLiveTime, must remove the laser and destroy the decoy.
		Assert.True(fire == null && Engine.Objects.All(g => g.name != "Laser(Clone)"));

		flash.SendMessage("Trigger");
		GUITexture screen = iTween.cameraFade.GetComponent<GUITexture>();
		// The flash must make the fade texture fully opaque, hide both objects and play warp
		// straight away, then clear within 0.2 s.
		Assert.True(screen.color.a == 1 && !bigShip.activeSelf && !fleet.activeSelf);
		Assert.Equal("warp", Engine.Sounds.Last());
		Engine.Run(0.2f);
		Assert.Equal(0f, screen.color.a);
	}

	[Fact]
	public void TheJukeBoxChangesSongAndTheLightFlickersThenSettlesLit()
	{
		Make("Camera", typeof(Camera), typeof(AudioSource)).tag = "MainCamera";
		var box = Add<JukeBox>("Juke box");
		box.music = new[] { Clip("song A", 60), Clip("song B", 60) };
		box.transitionSound = Clip("scratch");
		var lamp = Add<Light>("Lamp");
		var flicker = lamp.gameObject.AddComponent<LightFlicker>();
		// Fixed stable and flicker times of 1 s and 0.1 s make the lit pattern repeat the same way
		// on every run.
		flicker.minStableTime = flicker.maxStableTime = 1;
		flicker.minFlickerTime = flicker.maxFlickerTime = 0.1f;

		var lit = new List<bool>();
		for (int i = 0; i < 120; i++) {
			Engine.Step();
			lit.Add(lamp.enabled);
		}
		Assert.True(lit.Take(50).All(on => on));
		// Over 120 steps the lamp must go on, off, on, off, on.
		Assert.Equal(new List<bool> { true, false, true, false, true }, Runs(lit));

		box.SendMessage("Trigger");
		Engine.Run(0.9f);
		// Within 0.9 s of Trigger only the scratch has played.
		Assert.Equal(new[] { "scratch" }, Engine.Sounds);
		Engine.Run(0.2f);
		box.SendMessage("Trigger");
		Engine.Run(1.2f);
		Assert.Equal("scratch", Engine.Sounds[2]);
		// Sounds[1] and Sounds[3] are the two songs in either order, so they are sorted before
		// being compared.
		Assert.Equal(new[] { "song A", "song B" }, new[] { Engine.Sounds[1], Engine.Sounds[3] }.OrderBy(s => s));
	}

	/// <summary>
	/// Checks single-shot, reset-timer, delayed and always-on zones against the same beeper.
	/// </summary>
	[Fact]
	public void EventTriggerKeepsItsOnceResetDelayAndPlayerRules()
	{
		GameObject player = Player(typeof(SphereCollider), typeof(Rigidbody)), crate = Make("Crate", typeof(SphereCollider), typeof(Rigidbody));
		GameObject beeper = Speaker("beep");
		Vector3 a = Vector3.zero, b = new Vector3(100, 0, 0), c = new Vector3(200, 0, 0);
		Zone(a, "TriggerSound", beeper);
		EventTrigger reset = Zone(b, "TriggerSound", beeper);
		reset.triggerOnce = false;
		reset.triggerReset = 1;
		Zone(c, "TriggerSound", beeper).triggerDelay = 0.5f;
		Engine.Step();

		Enter(crate, a);
		// The crate's entry plays nothing; of the player's two entries, only the first counts
		// because zones default to triggerOnce.
		Enter(player, a);
		Enter(player, a);
		Assert.Single(Engine.Sounds);
		Enter(player, b);
		Engine.Run(0.5f);
		// A re-entry 0.5 s after the first is inside the 1 s reset and is ignored. The later
		// re-entry, after 0.6 s more, plays.
		Enter(player, b);
		Assert.Equal(2, Engine.Sounds.Count);
		Engine.Run(0.6f);
		Enter(player, b);
		Assert.Equal(3, Engine.Sounds.Count);
		Enter(player, c);
		Engine.Run(0.4f);
		// The delayed zone must be silent 0.4 s after entry, must have played by 0.6 s, and must
		// not repeat.
		Assert.Equal(3, Engine.Sounds.Count);
		Engine.Run(0.2f);
		Assert.Equal(4, Engine.Sounds.Count);
		Engine.Run(1);
		Assert.Equal(4, Engine.Sounds.Count);

		// The player is never moved to Away * 2. triggerAlways fires without an entry, after its
		// 0.5 s delay, and only once in the next 2.4 s.
		EventTrigger always = Zone(Away * 2, "TriggerSound", beeper);
		always.triggerAlways = true;
		always.triggerDelay = 0.5f;
		Engine.Run(0.4f);
		Assert.Equal(4, Engine.Sounds.Count);
		Engine.Run(2);
		Assert.Equal(5, Engine.Sounds.Count);
	}

	/// <summary>
	/// Moves the player in and out of two safe boxes and checks the heartbeat, fade, warning and
	/// death sequence.
	/// </summary>
	[Fact]
	public void OutsideTheSafeZonesTheWarningsBuildToDeathUnlessThePlayerReturns()
	{
		const string warning = "Return to the path";
		GameObject player = Make("Player", typeof(SphereCollider), typeof(FirstPersonCamera), typeof(Rigidbody), typeof(SpinOutAndDie));
		GameObject camera = Make("Camera", typeof(Camera)), opponent = Make("Opponent");
		player.GetComponent<FirstPersonCamera>().playerCamera = camera.camera;
		var safe = Make("Safe zone", typeof(AudioSource), typeof(SafeZoneScript)).GetComponent<SafeZoneScript>();
		safe.safeZones = new Collider[] { Add<BoxCollider>("Path"), Add<BoxCollider>("Path 2") };
		safe.safeZones[1].transform.position = new Vector3(0, 0, 500);
		safe.player = player.transform;
		safe.opponent = opponent;
		safe.scaryFXPlayer = safe.audio;
		safe.heartbeatSlow = Clip("slow");
		safe.heartbeatFast = Clip("fast");
		safe.spookyScarySound = Clip("scary");
		Engine.Step();
		GUITexture screen = iTween.cameraFade.GetComponent<GUITexture>();
		player.transform.position = new Vector3(0, 0, 500);
		// 1.5 s in the z 500 box, then 2.5 s outside: this plays slow then fast beats and darkens
		// the fade texture.
		Engine.Run(1.5f);
		player.transform.position = Away;
		Engine.Run(2.5f);
		Assert.Equal(new[] { "slow", "fast" }, Engine.Sounds);
		float dark = screen.color.a;
		player.transform.position = Vector3.zero;
		Engine.Run(4);
		// Four seconds back in a safe box must lighten the fade and leave the camera and the
		// opponent as they were.
		Assert.True(screen.color.a < dark && camera.transform.parent == player.transform && opponent.activeSelf);
		Assert.False(Drawn(warning));

		player.transform.position = Away;
		Engine.Run(0.9f);
		Assert.False(Drawn(warning));
		Engine.Run(0.2f);
		// Leaving again shows the warning between 0.9 and 1.1 s, with a slow beat, followed by a
		// fast beat one second later.
		Assert.True(Drawn(warning) && Engine.Sounds.Last() == "slow");
		Engine.Run(1);
		Assert.True(Drawn(warning) && Engine.Sounds.Last() == "fast" && screen.color.a > 0);
		Engine.Run(1);
		Assert.False(Drawn(warning));
		Engine.Run(1.9f);
		// The scary sound only comes after about five seconds outside; the earlier 2.5 s excursion
		// never reached it.
		Assert.Equal(new[] { "slow", "fast", "slow", "fast", "scary" }, Engine.Sounds);
		Assert.True(camera.transform.parent == player.transform);
		Engine.Run(0.2f);
		Assert.True(camera.transform.parent == null);
		Engine.Run(2.5f);
		Assert.False(opponent.activeSelf);
		Engine.Run(0.5f);
		// Then the camera detaches, the opponent hides 2.5 s later, and the player is destroyed
		// 0.5 s after that.
		Assert.True(player == null);
	}

	[Fact]
	public void EffectsAnimateEmitOnceHoverAndFollowTheGameState()
	{
		var sheet = Make("Sheet", typeof(Renderer), typeof(AnimateTiledTexture)).renderer.sharedMaterial;
		GameObject sparks = Make("Sparks", typeof(ParticleEmitter), typeof(ParticleOneTimeEmit));
		GameObject buoy = Make("Buoy", typeof(Hover)), carrier = Make("Carrier"), drone = Make("Drone", typeof(Hover));
		buoy.transform.position = new Vector3(0, 5, 0);
		drone.GetComponent<Hover>().worldSpace = false;
		drone.transform.parent = carrier.transform;
		drone.transform.localPosition = new Vector3(1, 2, 3);
		GameObject speaker = Make("Speaker", typeof(AudioSource), typeof(fxVolumeAdjust));
		var vars = Add<GameDataVars>("Data");

		var offsets = new List<Vector2>();
		for (int i = 0; i < 25; i++) {
			Engine.Step();
			offsets.Add(sheet.GetTextureOffset("_MainTex"));
		}
		// A texture scale of 0.5 by 0.5 means a 2 by 2 sheet; the offsets step through all four
		// tiles and wrap back to the first.
		Assert.Equal(new Vector2(0.5f, 0.5f), sheet.GetTextureScale("_MainTex"));
		Assert.Equal(new List<Vector2> { new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f), Vector2.zero, new Vector2(0.5f, 0) }, Runs(offsets));
		// The one-time emitter must have emitted exactly one particle.
		Assert.Equal(1, sparks.particleEmitter.particleCount);

		carrier.transform.position = new Vector3(100, 0, 0);
		GameState.fxVolume = 40;
		Engine.Step();
		// Hover bobs y by 10 times sin(Time.time), read here after the same step.
		float bob = 10 * Mathf.Sin(Time.time);
		Near(new Vector3(0, 5 + bob, 0), buoy.transform.position, 0.001f);
		// The drone hovers in local space, so its local (1, 2, 3) under the carrier at x 100
		// becomes (101, 2 + bob, 3).
		Near(new Vector3(101, 2 + bob, 3), drone.transform.position, 0.001f);
		Assert.Equal(40f, speaker.audio.volume);
		// GameDataVars must mirror the GameState values, including the new fxVolume of 40.
		Assert.Equal((GameState.status, GameState.profileName, 40f), (vars.status, vars.profileName, vars.fxVolume));
	}

	/// <summary>
	/// Each path runs from (0, 0, 0) to (0, 0, 100) to (100, 0, 100), 200 units in all.
	/// </summary>
	[Fact]
	public void FollowersFlyTheirNamedPathsWithTheirCallbacks()
	{
		foreach (string name in new[] { "Patrol", "SciFiFighter", "flight" }) {
			var path = Add<iTweenPath>(name);
			path.pathName = name;
			path.nodes = new List<Vector3> { Vector3.zero, new Vector3(0, 0, 100), new Vector3(100, 0, 100) };
		}
		var timed = Add<FollowPath>("Timed");
		timed.pathName = "Patrol";
		// A 4 s run over 200 units puts the timed follower at the corner (0, 0, 100) after 2 s.
		timed.pathTimeOrSpeed = 4;
		timed.onComplete = "TriggerSound";
		timed.onCompleteTarget = Speaker("arrived");
		var paced = Add<FollowPath>("Paced");
		paced.pathName = "Patrol";
		paced.pathUnitBase = FollowPath.PathFollowBasedOn.SPEED;
		// At 25 units/s the paced follower covers 50 units in 2 s, which puts it at (0, 0, 50).
		paced.pathTimeOrSpeed = 25;
		paced.onStart = "TriggerSound";
		paced.onStartTarget = Speaker("started");
		Transform fighter = Add<SciFiFollower>("Fighter").transform, cruiser = Add<iTweenFollower>("Cruiser").transform;

		Engine.Run(2);
		Assert.Equal(new[] { "started" }, Engine.Sounds);
		Near(new Vector3(0, 0, 100), timed.transform.position);
		Near(new Vector3(0, 0, 50), paced.transform.position);
		Engine.Run(2.1f);
		Near(new Vector3(100, 0, 100), timed.transform.position, 0.01f);
		// The timed follower ends facing along the last leg, +x, and only then plays arrived.
		Near(Vector3.right, timed.transform.forward, 0.01f);
		Assert.Equal(new[] { "started", "arrived" }, Engine.Sounds);
		Engine.Run(3.5f);
		Near(new Vector3(0, 0, 100), fighter.position);
		// After 7.6 s the fighter is at the corner, while the cruiser has gone only about 3.5
		// units.
		Near(new Vector3(0, 0, 3.5f), cruiser.position, 0.5f);
		Engine.Run(7.5f);
		Near(new Vector3(100, 0, 100), fighter.position, 0.01f);
		Near(Vector3.right, fighter.forward, 0.01f);
	}
}
