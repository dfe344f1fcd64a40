/*
 * Scenario tests for flying, damage, weapons and the HUD. Each test builds a ship and its parts,
 * drives input and time through Engine, then checks velocities, shields and health, spawned
 * clones, sounds and drawn rectangles. Prefab templates sit under an inactive holder so that only
 * their clones act in the scene. Hit delivers damage as an ApplyDamage message carrying a
 * DamageInfo. xUnit builds a new instance for each test, so the prefabs holder starts null every
 * time.
 */
using System;
using System.Linq;
using GameData;
using GameData.Damage;
using UnityEngine;
using Xunit;

public class FlightTests : Game
{
	/// <summary>
	/// Inactive holder for templates; it is null until the first Prefab call.
	/// </summary>
	GameObject prefabs;

	/// <summary>An object kept out of the scene (under an inactive holder), as a prefab asset is.</summary>
	GameObject Prefab(string name, params Type[] components)
	{
		// The holder is switched off, so its children stay inactive in the scene and only the
		// "(Clone)" copies spawned from them run.
		if (prefabs == null) { prefabs = new GameObject("Prefabs"); prefabs.SetActive(false); }
		GameObject go = Make(name, components);
		go.transform.parent = prefabs.transform;
		return go;
	}

	static GameObject Ship(params Type[] more)
	{
		// Every ship gets controller, physics, status and audio; `more` adds extras such as
		// PhysicsController or FirstPersonCamera.
		GameObject ship = Make("Player", new[] { typeof(CharacterController), typeof(ShipPhysics), typeof(PlayerStatus), typeof(AudioSource) }.Concat(more).ToArray());
		ship.tag = "Player";
		return ship;
	}

	static Camera MainCamera()
	{
		GameObject camera = Make("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		return camera.GetComponent<Camera>();
	}

	static AudioClip Clip(string name) { return new AudioClip(name, 0.5f); }
	static Texture Tex(string name) { return new Texture2D(8, 8) { name = name }; }
	/// <summary>
	/// Returns null when nothing has that name, which tests use to check that a clone is absent or
	/// gone.
	/// </summary>
	static GameObject Named(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }
	/// <summary>
	/// Single throws unless exactly one drawn control uses the texture.
	/// </summary>
	static DrawnControl Drawn(Texture texture) { return Engine.Drawn.Single(d => d.Texture == texture); }

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);
	}

	static void Hit(GameObject go, float damage, DamageReceptorFlags flags = DamageReceptorFlags.NORMAL)
	{
		// The flags limit which pools the damage may reach. NORMAL, the default, drains shields
		// and spills the rest into health.
		go.SendMessage("ApplyDamage", new DamageInfo(damage, null, go, flags));
	}

	/// <summary>
	/// Checks thrust and speed cap, strafe and look gating, braking, the boundary push, a wall
	/// crash and the camera after death.
	/// </summary>
	[Fact]
	public void FlightPushesTurnsAndBrakesAndTheCameraWatchesTheCrashUntilLose()
	{
		var camera = MainCamera();
		var ship = Ship(typeof(PhysicsController), typeof(FirstPersonCamera));
		ship.GetComponent<FirstPersonCamera>().playerCamera = camera;
		var physics = ship.GetComponent<ShipPhysics>();
		physics.f_Mass = 5;
		physics.f_MaxSpeed = 100;
		GameObject rock = Make("Rock", typeof(Rigidbody), typeof(Gravity)), boulder = Make("Boulder", typeof(Rigidbody), typeof(Gravity));
		boulder.rigidbody.mass = 50;

		Input.SetAxis("Accelerate", 1);
		Engine.Step();
		// The first accelerating step leaves velocity at zero; it is the second step that reaches
		// 10.
		Assert.Equal(Vector3.zero, physics.Velocity);
		Engine.Step();
		Assert.Equal(new Vector3(0, 0, 10), physics.Velocity);
		Engine.Step(15);
		// Speed rises by 10 per step and is capped at f_MaxSpeed. It reaches 100 after ten more
		// steps, so the extra steps check the cap.
		Assert.Equal(new Vector3(0, 0, 100), physics.Velocity);

		Input.SetAxis("Accelerate", 0);
		GameState.playerStrafe = false;
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", 1);
		Engine.Step(3);
		// With strafe off, sideways input must add no x velocity.
		Assert.Equal(0, physics.Velocity.x);
		GameState.playerStrafe = true;
		Engine.Step(3);
		Assert.True(physics.Velocity.x > 0 && physics.Velocity.y > 0);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);

		Func<float> drop = () => { float s = physics.Velocity.magnitude; Engine.Step(); return s - physics.Velocity.magnitude; };
		Engine.Step(2);
		// Coasting loses 2 per step, and braking loses 8.
		Assert.Equal(2, drop(), 3);
		Input.SetButton("Brake", true);
		Engine.Step();
		Assert.Equal(8, drop(), 3);
		Engine.Step(50);
		Assert.True(physics.Velocity.magnitude <= 2);
		Input.SetButton("Brake", false);

		GameState.playerLook = false;
		Input.SetAxis("Roll", 1);
		Engine.Step();
		// With look off, roll input leaves the ship upright.
		Near(Vector3.up, ship.transform.up);
		GameState.playerLook = true;
		Engine.Step();
		Assert.True(ship.transform.up.x > 0);
		Input.SetAxis("Roll", 0);
		Input.SetMouseButton(0, true);
		// The mouse sits 400 px right of (960, 540) with the button held. inUIElement must block
		// steering, and clearing it turns the ship right.
		Input.SetMousePosition(new Vector3(960 + 400, 540, 0));
		GameState.inUIElement = true;
		Engine.Step();
		Near(Vector3.forward, ship.transform.forward);
		GameState.inUIElement = false;
		Engine.Step();
		Assert.True(ship.transform.forward.x > 0);
		Input.SetMouseButton(0, false);

		var start = ship.transform.position;
		var boundary = Make("Boundary").AddComponent<SphereBoundary>();
		// The boundary's center is 10 units left of the ship, well inside its radius of 50. After
		// 30 steps the ship must be more than 10 units right of where it started.
		boundary.transform.position = start - Vector3.right * 10;
		boundary.radius = 50;
		boundary.forceMultiplier = 500;
		Engine.Step(30);
		Assert.True(ship.transform.position.x - start.x > 10);
		// The boundary is removed so it cannot affect the crash that follows.
		UnityEngine.Object.Destroy(boundary);

		var status = ship.GetComponent<PlayerStatus>();
		status.f_Shields = 5;
		status.f_Health = 10;
		var wall = Make("Wall").AddComponent<BoxCollider>();
		wall.size = new Vector3(500, 500, 1);
		wall.transform.position = ship.transform.position + Vector3.forward * 40;
		Input.SetAxis("Accelerate", 1);
		// Steps until the shields change, up to 200 steps. The wall 40 units ahead must cost 5
		// health and bounce the ship backward.
		for (int i = 0; i < 200 && status.f_Shields == 5; i++) Engine.Step();
		Assert.Equal(5, status.f_Health);
		Assert.True(physics.Velocity.z < 0);
		Assert.Equal(camera.transform, ship.transform.GetChild(0));
		// Steps until the state leaves PLAYING, up to 200 steps.
		for (int i = 0; i < 200 && GameState.status == GameState.State.PLAYING; i++) Engine.Step();
		var crash = ship.transform.position;
		Engine.Step(90);
		Assert.True(ship.transform.position.z < crash.z - 10);
		Assert.Null(camera.transform.parent);
		// The detached camera must stay 20 units behind the crash point, along the ship's forward.
		Near(crash - ship.transform.forward * 20, camera.transform.position);
		Assert.Equal(GameState.State.GAMEOVER, GameState.status);
		Engine.Step(10);
		// After GAMEOVER, ten more steps must reach LOSE.
		Assert.Equal(GameState.State.LOSE, GameState.status);
		// Both bodies fall at 9.8 per second since the start, even with mass 50 against the
		// default, so they stay together.
		Assert.Equal(-9.8f * Time.time, rock.rigidbody.velocity.y, 1);
		Near(rock.transform.position, boulder.transform.position);
	}

	/// <summary>
	/// A turret fires 60-damage shots every second at an enemy 100 units ahead.
	/// </summary>
	[Fact]
	public void LaserShotsWearAnEnemyDownAndItSpinsOutExplodesAndIsGone()
	{
		var laser = Prefab("Laser", typeof(SphereCollider), typeof(Rigidbody), typeof(CustomProjectile), typeof(TrailRenderer));
		laser.collider.isTrigger = true;
		var turret = Make("Turret", typeof(BoxCollider), typeof(PlayerStatus), typeof(LaserGun));
		turret.GetComponent<BoxCollider>().size = Vector3.one * 20;
		var gun = turret.GetComponent<LaserGun>();
		gun.t_LaserPrefab = laser.transform;
		gun.go_Owner = turret;
		gun.f_FireDelay = 1;
		gun.f_Damage = 60;
		gun.f_MaxDistance = 300;
		gun.f_Speed = 400;
		var enemy = Make("Enemy", typeof(BoxCollider), typeof(Rigidbody), typeof(PlayerStatus), typeof(SpinOutAndDie));
		enemy.transform.position = new Vector3(0, 0, 100);
		enemy.GetComponent<BoxCollider>().size = Vector3.one * 10;
		var glow = Make("Glow");
		var status = enemy.GetComponent<PlayerStatus>();
		status.f_Shields = 50;
		status.explosion = Prefab("Explosion");
		status.deleteOnDeath = new[] { glow };

		Engine.Run(0.52f);
		// By 0.52 s the first shot has hit: 60 damage takes the 50 shields and 10 health, leaving
		// 90. The turret's own shields stay at 100.
		Assert.Equal(new[] { 0f, 90f }, new[] { status.f_Shields, status.f_Health });
		Assert.Equal(100, turret.GetComponent<PlayerStatus>().f_Shields);
		Assert.Null(Named("Laser(Clone)"));
		Engine.Run(0.6f);
		Assert.NotNull(Named("Laser(Clone)"));
		Engine.Run(1.4f);
		// Shots near 1 s and 2 s take health from 90 to 30 and then to 0.
		Assert.Equal(0, status.f_Health);
		// The enemy carries no Player tag, and the game state stays PLAYING.
		Assert.Equal(GameState.State.PLAYING, GameState.status);
		// The explosion must appear 5 units below the enemy's position, and the deleteOnDeath
		// object must be destroyed.
		Near(new Vector3(0, -5, 100), Named("Explosion(Clone)").transform.position);
		Assert.True(glow == null);
		Engine.Run(1);
		// During the spin-out the enemy drifts to +x and tilts, and it is destroyed 2.1 s later.
		Assert.True(enemy.transform.position.x > 0);
		Assert.NotEqual(Vector3.up, enemy.transform.up);
		Engine.Run(2.1f);
		Assert.True(enemy == null);

		var drone = Make("Drone", typeof(BoxCollider), typeof(Rigidbody), typeof(PlayerStatus));
		var zone = Make("Zone", typeof(BoxCollider)).AddComponent<TriggerHurt>();
		zone.collider.isTrigger = true;
		zone.transform.position = drone.transform.position = new Vector3(500, 0, 0);
		zone.damage = 10;
		Engine.Run(1.1f);
		// By default the hurt zone damages once on entry (100 to 90). ON_STAY takes 30 more over
		// the next 1.1 s.
		Assert.Equal(90, drone.GetComponent<PlayerStatus>().f_Shields);
		zone.damageApplication = TriggerHurt.DamageApplication.ON_STAY;
		Engine.Run(1.1f);
		Assert.Equal(60, drone.GetComponent<PlayerStatus>().f_Shields);
	}

	/// <summary>
	/// Checks shield-first damage, the damage flags, regeneration after a delay and a single death.
	/// </summary>
	[Fact]
	public void DamageTakesShieldsFirstUnlessFlaggedRegensAfterTheDelayAndKillsOnce()
	{
		var ship = Ship();
		var wing = Make("Wing");
		wing.transform.parent = ship.transform;
		var status = ship.GetComponent<PlayerStatus>();
		status.ac_CollisionShields = Clip("shield hit");
		status.ac_CollisionNoShields = Clip("hull hit");
		status.ac_ShieldsDown = Clip("shields down");
		status.ac_ShieldsUp = Clip("shields up");
		status.ac_PlayerDeath = Clip("boom");
		status.explosion = Prefab("Explosion");
		Make("Debris").transform.parent = status.explosion.transform;
		status.deleteOnDeath = new[] { wing };
		Engine.Run(1);

		Hit(ship, 30);
		Engine.Step();
		Hit(ship, 10, DamageReceptorFlags.HEALTH);
		// The first hit of 30 takes shields to 70; the HEALTH-flagged 10 skips shields and takes
		// health to 90.
		Assert.Equal(new[] { 70f, 90f }, new[] { status.f_Shields, status.f_Health });
		Engine.Run(0.2f);
		Hit(ship, 100);
		Engine.Run(0.3f);
		Hit(ship, 5, DamageReceptorFlags.SHIELDS);
		Hit(ship, 5, DamageReceptorFlags.HEALTH | DamageReceptorFlags.SHIELDS);
		// The hit of 100 empties the 70 shields and spills 30 into health, leaving 60. The
		// SHIELDS-only 5 finds no shields left, and the combined 5 leaves health at 55.
		Assert.Equal(new[] { 0f, 55f }, new[] { status.f_Shields, status.f_Health });
		// Five hits produce four sounds.
		Assert.Equal(new[] { "shield hit", "hull hit", "shields down", "shield hit" }, Engine.Sounds);

		Engine.Run(4.9f);
		Assert.Equal(0, status.f_Shields);
		Engine.Run(1.1f);
		// Shields must still be 0 at 4.9 s and back to about 5 by 6 s, with shields up played.
		Assert.Equal(5, status.f_Shields, 1);
		Assert.Equal("shields up", Engine.Sounds.Last());

		Hit(ship, 60);
		// Two 60-point hits in the same frame: the second would kill again, but boom and the
		// explosion must each happen once.
		Hit(ship, 60);
		Engine.Step();
		Assert.Equal(new[] { 0f, 0f }, new[] { status.f_Shields, status.f_Health });
		Assert.Equal(GameState.State.GAMEOVER, GameState.status);
		Assert.Single(Engine.Sounds, "boom");
		Assert.Single(Engine.Objects, g => g.name == "Explosion(Clone)");
		Assert.True(wing == null);
		var fire = Named("Explosion(Clone)");
		int indicator = LayerMask.NameToLayer("UI Indicator");
		// Both the explosion clone and its Debris child must be on the UI Indicator layer.
		Assert.Equal(new[] { indicator, indicator }, new[] { fire.layer, fire.transform.GetChild(0).gameObject.layer });
		Engine.Run(6);
		// No regeneration happens after death.
		Assert.Equal(0, status.f_Shields);
	}

	/// <summary>
	/// Checks cannon aim, taps, charged shots, pausing and a battleship beam sweeping its damage
	/// trigger.
	/// </summary>
	[Fact]
	public void FireButtonsTapAndChargeTheCannonAndABattleshipsBeamSweepsOut()
	{
		var camera = MainCamera();
		var ship = Make("Player", typeof(WeaponModule));
		var cannon = Make("Cannon", typeof(LaserCannon), typeof(AudioSource), typeof(WeaponAim));
		cannon.transform.parent = ship.transform;
		GameObject muzzle = Make("Muzzle"), crosshair = Make("Crosshair");
		muzzle.transform.parent = cannon.transform;
		muzzle.transform.position = new Vector3(0, -2, 5);
		var laser = cannon.GetComponent<LaserCannon>();
		laser.laserEmitterPrefab = Prefab("Emitter", typeof(ParticleEmitter)).transform;
		laser.laserLinePrefab = Prefab("Beam", typeof(Renderer)).transform;
		laser.emitterLocation = muzzle;
		laser.ac_FireSound = Clip("pew");
		laser.ac_ChargeSound = Clip("charge");
		laser.ac_ChargeFireSound = Clip("blast");
		cannon.audio.clip = Clip("hum");
		cannon.GetComponent<WeaponAim>().playerCamera = camera;
		cannon.GetComponent<WeaponAim>().crosshair = crosshair;
		Input.SetMousePosition(new Vector3(1920, 540, 0));
		Engine.Run(0.2f);
		Assert.Equal(ship, laser.Owner);
		// The mouse at (1920, 540) sits on the screen's right edge, so the crosshair is 2000 units
		// out and to the right, and the cannon faces it from the origin.
		Assert.Equal(2000, crosshair.transform.position.z, 3);
		Assert.True(crosshair.transform.position.x > 2000);
		Near(crosshair.transform.position.normalized, cannon.transform.forward);

		Engine.Press("Fire1");
		Engine.Press("Fire2");
		var emitter = Named("Emitter(Clone)").particleEmitter;
		Assert.Equal(1, emitter.particleCount);
		Near(muzzle.transform.position, emitter.transform.position);
		Engine.Run(0.2f);
		Engine.Press("Fire2");
		GameState.status = GameState.State.PAUSED;
		Engine.Run(0.2f);
		Engine.Press("Fire1");
		// PAUSED is set before the last Fire1 tap, and the test still expects two particles and
		// these four sounds.
		Assert.Equal(2, emitter.particleCount);
		Assert.Equal(new[] { "charge", "pew", "charge", "pew" }, Engine.Sounds);

		GameState.status = GameState.State.PLAYING;
		Input.SetButton("Fire1", true);
		Engine.Run(0.6f);
		Input.SetButton("Fire1", false);
		Engine.Step();
		var beam = Named("Beam(Clone)");
		Assert.True(beam.renderer.enabled);
		Near(muzzle.transform.position, beam.transform.position);
		// A held charge adds charge, the AudioSource's own hum, then blast. The beam must appear
		// at the muzzle and hide within 0.2 s.
		Assert.Equal(new[] { "charge", "hum", "blast" }, Engine.Sounds.Skip(4));
		Engine.Run(0.2f);
		Assert.False(beam.renderer.enabled);
		laser.ac_ChargeSound = null;
		Input.SetButton("Fire1", true);
		Engine.Run(0.6f);
		Input.SetButton("Fire1", false);
		Engine.Step();
		Assert.Equal(3, emitter.particleCount);
		// A charge with ac_ChargeSound unset must still fire and raise no exception.
		NoExceptions();

		var gun = Make("Beam Gun", typeof(ParticleSystem), typeof(AudioSource)).AddComponent<LaserParticleGun>();
		var trigger = Make("Beam Trigger", typeof(BoxCollider));
		trigger.transform.parent = gun.transform;
		gun.laserParticles = new[] { gun.GetComponent<ParticleSystem>() };
		gun.damageTrigger = trigger;
		gun.audio.clip = Clip("beam");
		var attack = Make("Battleship").AddComponent<ShipAttack>();
		attack.shipsToAttack = new[] { ship };
		attack.laserGun = gun.gameObject;
		attack.f_MinRefireDelay = attack.f_MaxRefireDelay = 6;
		gun.transform.position = new Vector3(100, 0, 0);
		Engine.Step();
		// Aimed at the ship at the origin from x 100, the gun faces (-1, 0, 0).
		Near(Vector3.left, gun.transform.forward);
		Assert.True(gun.GetComponent<ParticleSystem>().isPlaying);
		Engine.Run(1.5f);
		Assert.False(trigger.collider.enabled);
		Engine.Run(1);
		Assert.True(trigger.collider.enabled);
		// A box centered at local z 250 with a z scale of 501 spans about -0.5 to 500.5, so the
		// trigger covers the beam's first 500 units.
		Assert.Equal(new[] { 250f, 501f }, new[] { Mathf.Round(trigger.transform.localPosition.z), Mathf.Round(trigger.transform.localScale.z) });
		Engine.Run(1.5f);
		Assert.Equal(1500, trigger.transform.localPosition.z, 0);
		Engine.Run(1.1f);
		Assert.False(trigger.collider.enabled);
		// Once the sweep ends the trigger is disabled and returns to z 0.
		Assert.Equal(0, trigger.transform.localPosition.z);
		Engine.Run(2.8f);
		Assert.Single(Engine.Sounds, "beam");
		Engine.Run(0.2f);
		// With refire fixed at 6 s, the second beam sound arrives between 7.9 and 8.1 s after the
		// first step.
		Assert.Equal(2, Engine.Sounds.Count(s => s == "beam"));
	}

	ShipHUD Hud(Camera camera)
	{
		// The ship is built here and found again by its Player tag.
		Ship(typeof(PhysicsController)).GetComponent<ShipPhysics>().f_MaxSpeed = 200;
		var hud = Make("HUD").AddComponent<ShipHUD>();
		hud.UICamera = camera;
		hud.t_ThrustBarTexture = Tex("thrust");
		// 51 textures, indexed 0 to 50. Full shields of 100 show index 50, and 75 show 100 * 0.75
		// / 2 = 37.5, drawn as 38.
		hud.t_Shields = Enumerable.Range(0, 51).Select(i => Tex("shields " + i)).ToArray();
		hud.t_UpArrowTexture = Tex("up");
		hud.t_DownArrowTexture = Tex("down");
		hud.t_LeftArrowTexture = Tex("left");
		hud.t_RightArrowTexture = Tex("right");
		return hud;
	}

	[Fact]
	public void TheHudShowsThrustSpeedAndShieldsAndTheMinimapAndMarkersFollowThePlayer()
	{
		var hud = Hud(MainCamera());
		var ship = GameObject.FindGameObjectWithTag("Player");
		var minimap = Make("Minimap").AddComponent<Minimap>();
		minimap.transform.position = new Vector3(0, 500, 0);
		minimap.player = ship.transform;
		var gate = Make("Gate", typeof(Renderer), typeof(ArrowIndicator));
		gate.GetComponent<ArrowIndicator>().arrowPrefab = Prefab("Arrow", typeof(Renderer)).transform;
		gate.transform.position = new Vector3(0, 0, 1000);
		var sign = Make("Sign", typeof(CameraFacingBillboard));
		sign.transform.position = new Vector3(30, 20, 100);
		Engine.Step();
		Assert.Equal(new Rect(70, 412, 32, 256), Drawn(hud.t_ThrustBarTexture).Rect);
		Assert.Equal(new Rect(65, 683, 42, 20), Engine.Drawn.Single(d => d.Text == "0").Rect);
		Assert.Equal(new Rect(560, 995, 800, 90), Drawn(hud.t_Shields[50]).Rect);
		Near(new Vector3(0, 500, -1000), minimap.transform.position);
		// The minimap sits 500 above and 1000 behind the player and looks at it.
		Near(new Vector3(0, -500, 1000).normalized, minimap.transform.forward);
		var arrow = Named("Arrow(Clone)");
		// The gate's arrow floats 150 above the gate, at scale 10, on the UI Indicator layer.
		Near(new Vector3(0, 150, 1000), arrow.transform.position);
		Near(Vector3.one * 10, arrow.transform.localScale);
		Assert.Equal(LayerMask.NameToLayer("UI Indicator"), arrow.layer);
		// The billboard faces along the line from the sign toward the camera at the origin.
		Near(-sign.transform.position.normalized, sign.transform.forward);

		gate.renderer.enabled = false;
		ship.transform.rotation = Quaternion.Euler(-30, 90, 0);
		Hit(ship, 25);
		Input.SetAxis("Accelerate", 1);
		Engine.Step(2);
		Assert.False(arrow.renderer.enabled);
		// After pitch -30 and yaw 90 the ship's heading is +x. The minimap stays 1000 behind that
		// heading and 500 up, ignoring the pitch.
		Near(new Vector3(-1000, 500, 0), minimap.transform.position - ship.transform.position);
		Assert.True(Drawn("0"));
		Assert.Equal(new Rect(560, 995, 800, 90), Drawn(hud.t_Shields[38]).Rect);
		Engine.Step(30);
		Assert.True(Drawn("200"));
		Assert.Equal(0, Drawn(hud.t_ThrustBarTexture).Rect.height);

		hud.enabled = false;
		var test = hud.gameObject.AddComponent<TestShipHUD>();
		test.t_ThrustBarTexture = hud.t_ThrustBarTexture;
		test.t_HealthBar = Tex("health");
		test.t_ShieldsBar = Tex("shields");
		Hit(ship, 50, DamageReceptorFlags.HEALTH);
		Engine.Step();
		Assert.True(Drawn("200") && Drawn("Health") && Drawn("Shields"));
		// Both bars use 2.56 px per point: health 50 gives 128 and shields 75 gives 192.
		Assert.Equal(new Rect(684, 1060, 128, 16), Drawn(test.t_HealthBar).Rect);
		Assert.Equal(new Rect(980, 1060, 192, 16), Drawn(test.t_ShieldsBar).Rect);
		GameState.status = GameState.State.PAUSED;
		Engine.Step();
		// While paused, nothing is drawn.
		Assert.Empty(Engine.Drawn);
	}

	[Fact]
	public void WaypointArrowsSitOnTheSideWhereTheWaypointIs()
	{
		Hud(MainCamera());
		GameObject waypoint = null;
		foreach (Vector3 place in new[] {
			new Vector3(0, 0, 100), new Vector3(200, 0, 100), new Vector3(-200, 0, 100), new Vector3(0, 100, 100),
			new Vector3(0, -100, 100), new Vector3(200, 100, 100), new Vector3(100, 0, -100), new Vector3(-100, 0, -100),
			new Vector3(0, 0, -100), new Vector3(-200, 0, 100) }) {
			waypoint = Make("Waypoint", typeof(Renderer));
			waypoint.tag = "Waypoint";
			waypoint.transform.position = place;
		}
		// The last waypoint is hidden and gets no arrow.
		waypoint.renderer.enabled = false;
		Engine.Step();

		// The first two texture draws are skipped; what remains must be one arrow per off-screen
		// visible waypoint, in placement order. The waypoint straight ahead draws none.
		var arrows = Engine.Drawn.Where(d => d.Kind == "Texture").Skip(2).Select(d => d.Texture.name + " " + d.Rect.x + " " + d.Rect.y);
		Assert.Equal(new[] {
			"right 1856 540", "left 0 540", "up 960 0", "down 960 984", "right 1856 0",
			"right 1856 444", "left 0 444", "left 0 444" }, arrows);
	}
}
