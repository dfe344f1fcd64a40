using System;
using System.Linq;
using GameData;
using GameData.Damage;
using UnityEngine;
using Xunit;

public class FlightTests : Game
{
	GameObject prefabs;

	/// <summary>A race under way, as a stage's start leaves it (Game's re-run of GameState's initializer does
	/// not reset it: a type initializer runs once).</summary>
	public FlightTests()
	{
		GameState.status = GameState.State.PLAYING;
		GameState.playerControl = GameState.playerLook = GameState.playerStrafe = GameState.playerAccelerate = true;
		GameState.inUIElement = false;
	}

	/// <summary>An object kept out of the scene (under an inactive holder), as a prefab asset is.</summary>
	GameObject Prefab(string name, params Type[] components)
	{
		if (prefabs == null) { prefabs = new GameObject("Prefabs"); prefabs.SetActive(false); }
		GameObject go = Make(name, components);
		go.transform.parent = prefabs.transform;
		return go;
	}

	static GameObject Ship(params Type[] more)
	{
		GameObject ship = Make("Player", typeof(CharacterController), typeof(ShipPhysics), typeof(PlayerStatus), typeof(AudioSource));
		foreach (Type t in more) ship.AddComponent(t);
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
	static GameObject Named(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);
	}

	static void Hit(GameObject go, float damage, DamageReceptorFlags flags = DamageReceptorFlags.NORMAL)
	{
		go.SendMessage("ApplyDamage", new DamageInfo(damage, null, go, flags));
	}

	[Fact]
	public void FlightPushesTurnsAndBrakesAndTheCameraWatchesTheCrashUntilLose()
	{
		Camera camera = MainCamera();
		GameObject ship = Ship(typeof(PhysicsController), typeof(FirstPersonCamera));
		ship.GetComponent<FirstPersonCamera>().playerCamera = camera;
		ShipPhysics physics = ship.GetComponent<ShipPhysics>();
		physics.f_Mass = 5;
		physics.f_MaxSpeed = 100;
		GameObject rock = Make("Rock", typeof(Rigidbody), typeof(Gravity)), boulder = Make("Boulder", typeof(Rigidbody), typeof(Gravity));
		boulder.rigidbody.mass = 50;

		Input.SetAxis("Accelerate", 1);
		Engine.Step();
		Assert.Equal(Vector3.zero, physics.Velocity);
		Engine.Step();
		Assert.Equal(new Vector3(0, 0, 10), physics.Velocity);
		Engine.Step(15);
		Assert.Equal(new Vector3(0, 0, 100), physics.Velocity);

		Input.SetAxis("Accelerate", 0);
		GameState.playerStrafe = false;
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", 1);
		Engine.Step(3);
		Assert.Equal(0, physics.Velocity.x);
		GameState.playerStrafe = true;
		Engine.Step(3);
		Assert.True(physics.Velocity.x > 0 && physics.Velocity.y > 0);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);

		Func<float> drop = () => { float s = physics.Velocity.magnitude; Engine.Step(); return s - physics.Velocity.magnitude; };
		Engine.Step(2);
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
		Near(Vector3.up, ship.transform.up);
		GameState.playerLook = true;
		Engine.Step();
		Assert.True(ship.transform.up.x > 0);
		Input.SetAxis("Roll", -1);
		Engine.Step();
		Input.SetAxis("Roll", 0);
		Input.SetMouseButton(0, true);
		Input.SetMousePosition(new Vector3(960 + 400, 540, 0));
		GameState.inUIElement = true;
		Engine.Step();
		Near(Vector3.forward, ship.transform.forward);
		GameState.inUIElement = false;
		Engine.Step();
		Assert.True(ship.transform.forward.x > 0);
		Input.SetMousePosition(new Vector3(960 - 400, 540, 0));
		Engine.Step();
		Input.SetMouseButton(0, false);

		Vector3 start = ship.transform.position;
		GameObject boundary = Make("Boundary", typeof(SphereBoundary));
		boundary.transform.position = start - Vector3.right * 10;
		boundary.GetComponent<SphereBoundary>().radius = 50;
		boundary.GetComponent<SphereBoundary>().forceMultiplier = 500;
		Engine.Step(30);
		Assert.True(ship.transform.position.x - start.x > 10);
		UnityEngine.Object.Destroy(boundary);

		PlayerStatus status = ship.GetComponent<PlayerStatus>();
		status.f_Shields = 5;
		status.f_Health = 10;
		GameObject wall = Make("Wall", typeof(BoxCollider));
		wall.GetComponent<BoxCollider>().size = new Vector3(500, 500, 1);
		wall.transform.position = ship.transform.position + Vector3.forward * 40;
		Input.SetAxis("Accelerate", 1);
		for (int i = 0; i < 200 && status.f_Health == 10; i++) Engine.Step();
		Assert.Equal(5, status.f_Health);
		Assert.True(physics.Velocity.z < 0);
		Assert.Equal(camera.transform, ship.transform.GetChild(0));
		for (int i = 0; i < 200 && GameState.status == GameState.State.PLAYING; i++) Engine.Step();
		Vector3 crash = ship.transform.position;
		Engine.Step(90);
		Assert.True(ship.transform.position.z < crash.z - 10);
		Assert.Null(camera.transform.parent);
		Near(crash - Vector3.forward * 20, camera.transform.position);
		Assert.Equal(GameState.State.GAMEOVER, GameState.status);
		Engine.Step(10);
		Assert.Equal(GameState.State.LOSE, GameState.status);
		Assert.True(rock.transform.position.y < 0);
		Near(rock.transform.position, boulder.transform.position);
	}

	[Fact]
	public void LaserShotsWearAnEnemyDownAndItSpinsOutExplodesAndIsGone()
	{
		GameObject laser = Prefab("Laser", typeof(SphereCollider), typeof(CustomProjectile), typeof(TrailRenderer));
		laser.collider.isTrigger = true;
		GameObject turret = Make("Turret", typeof(BoxCollider), typeof(PlayerStatus), typeof(LaserGun));
		turret.GetComponent<BoxCollider>().size = Vector3.one * 20;
		LaserGun gun = turret.GetComponent<LaserGun>();
		gun.t_LaserPrefab = laser.transform;
		gun.go_Owner = turret;
		gun.f_FireDelay = 1;
		gun.f_Damage = 60;
		gun.f_MaxDistance = 300;
		gun.f_Speed = 400;

		GameObject enemy = Make("Enemy", typeof(BoxCollider), typeof(Rigidbody), typeof(PlayerStatus), typeof(SpinOutAndDie));
		enemy.transform.position = new Vector3(0, 0, 100);
		enemy.GetComponent<BoxCollider>().size = Vector3.one * 10;
		GameObject glow = Make("Glow");
		PlayerStatus status = enemy.GetComponent<PlayerStatus>();
		status.f_Shields = 50;
		status.explosion = Prefab("Explosion");
		status.deleteOnDeath = new[] { glow };

		Engine.Step();
		CustomProjectile shot = Named("Laser(Clone)").GetComponent<CustomProjectile>();
		Assert.Equal(DamageTypeFlags.LASER, shot.damageTypeFlags);
		Assert.Equal(80, shot.GetComponent<TrailRenderer>().startWidth);
		Engine.Run(0.5f);
		Assert.Equal(new[] { 0f, 90f }, new[] { status.f_Shields, status.f_Health });
		Assert.Equal(100, turret.GetComponent<PlayerStatus>().f_Shields);
		Assert.Null(Named("Laser(Clone)"));
		Engine.Run(0.6f);
		Assert.NotNull(Named("Laser(Clone)"));
		Assert.Equal(90, status.f_Health);
		Engine.Run(1.4f);
		Assert.Equal(0, status.f_Health);
		Assert.Equal(GameState.State.PLAYING, GameState.status);
		GameObject explosion = Named("Explosion(Clone)");
		Near(new Vector3(0, -5, 100), explosion.transform.position);
		Assert.True(glow == null);
		Engine.Run(1);
		Assert.True(enemy.transform.position.x > 0);
		Assert.NotEqual(Vector3.up, enemy.transform.up);
		Engine.Run(2.1f);
		Assert.True(enemy == null);
		Assert.Single(Engine.Objects, g => g.name == "Explosion(Clone)");

		GameObject drone = Make("Drone", typeof(BoxCollider), typeof(PlayerStatus));
		drone.transform.position = new Vector3(500, 0, 0);
		GameObject zone = Make("Zone", typeof(BoxCollider), typeof(TriggerHurt));
		zone.collider.isTrigger = true;
		zone.transform.position = drone.transform.position;
		zone.GetComponent<TriggerHurt>().damage = 10;
		Engine.Run(1.1f);
		Assert.Equal(90, drone.GetComponent<PlayerStatus>().f_Shields);
		zone.GetComponent<TriggerHurt>().damageApplication = TriggerHurt.DamageApplication.ON_STAY;
		Engine.Run(1.1f);
		Assert.Equal(60, drone.GetComponent<PlayerStatus>().f_Shields);
	}

	[Fact]
	public void DamageTakesShieldsFirstUnlessFlaggedRegensAfterTheDelayAndKillsOnce()
	{
		GameObject ship = Ship();
		GameObject wing = Make("Wing");
		wing.transform.parent = ship.transform;
		PlayerStatus status = ship.GetComponent<PlayerStatus>();
		status.ac_CollisionShields = Clip("shield hit");
		status.ac_CollisionNoShields = Clip("hull hit");
		status.ac_ShieldsDown = Clip("shields down");
		status.ac_ShieldsUp = Clip("shields up");
		status.ac_PlayerDeath = Clip("boom");
		GameObject explosion = Prefab("Explosion");
		Make("Debris").transform.parent = explosion.transform;
		status.explosion = explosion;
		status.deleteOnDeath = new[] { wing };
		Engine.Run(1);

		Hit(ship, 30);
		Engine.Step();
		Hit(ship, 10, DamageReceptorFlags.HEALTH);
		Assert.Equal(new[] { 70f, 90f }, new[] { status.f_Shields, status.f_Health });
		Engine.Run(0.2f);
		Hit(ship, 100);
		Engine.Run(0.3f);
		Hit(ship, 5, DamageReceptorFlags.SHIELDS);
		Hit(ship, 5, DamageReceptorFlags.HEALTH | DamageReceptorFlags.SHIELDS);
		Assert.Equal(new[] { 0f, 55f }, new[] { status.f_Shields, status.f_Health });
		Assert.Equal(new[] { "shield hit", "hull hit", "shields down", "shield hit" }, Engine.Sounds);

		Engine.Run(4.9f);
		Assert.Equal(0, status.f_Shields);
		Engine.Run(1.1f);
		Assert.Equal(5, status.f_Shields, 1);
		Assert.Equal("shields up", Engine.Sounds.Last());

		Hit(ship, 60);
		Hit(ship, 60);
		Engine.Step();
		Assert.Equal(new[] { 0f, 0f }, new[] { status.f_Shields, status.f_Health });
		Assert.Equal(GameState.State.GAMEOVER, GameState.status);
		Assert.Single(Engine.Sounds, "boom");
		GameObject fire = Named("Explosion(Clone)");
		Assert.Single(Engine.Objects, g => g.name == "Explosion(Clone)");
		Assert.True(wing == null);
		int indicator = LayerMask.NameToLayer("UI Indicator");
		Assert.Equal(new[] { indicator, indicator }, new[] { fire.layer, fire.transform.GetChild(0).gameObject.layer });
		Engine.Run(6);
		Assert.Equal(0, status.f_Shields);
	}
}
