/*
 * Checks the waypoint race gates, the AI ship movers, the asteroid spawner and a priority queue by
 * building small scenes and stepping the engine. Course lays out a route of three points shared by
 * the player's gate, which spawns an arrow, and the rival's marker; both are children of the
 * route. Visit puts a racer on a point for one frame and then 1000 units above it, so each gate
 * sees exactly one entry. Racers carry their collider on a child named Hull rather than on the
 * racer itself. The later tests build their own objects with Enemy, Player, Follower and Spawner.
 */
using System.Linq;
using GameData;
using UnityEngine;
using Xunit;

public class WaypointRaceTests : Game
{
	/// <summary>
	/// Returns the object so that placement can be chained inside expressions.
	/// </summary>
	static GameObject At(GameObject go, float x, float y, float z) { go.transform.position = new Vector3(x, y, z); return go; }

	/// <summary>
	/// Vectors count as equal within 0.01 units, and the failure message shows both.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

	/// <summary>A racer whose collider sits on a child, its hull.</summary>
	static GameObject Racer(string tag)
	{
		GameObject racer = Make(tag, typeof(Rigidbody));
		racer.tag = tag;
		Make("Hull", typeof(SphereCollider)).transform.parent = racer.transform;
		return racer;
	}

	/// <summary>The AI's waypoint.</summary>
	static WaypointPathAI AiGate(GameObject racer, float radius)
	{
		var gate = Make("AI Gate", typeof(WaypointPathAI)).GetComponent<WaypointPathAI>();
		gate.racer = racer;
		gate.radius = radius;
		return gate;
	}

	/// <summary>The racer flies through p and out again.</summary>
	static void Visit(GameObject racer, Vector3 p)
	{
		// Two frames: one on the point and one 1000 units above it, so the next visit starts from
		// outside.
		racer.transform.position = p;
		Engine.Step();
		racer.transform.position = p + Vector3.up * 1000;
		Engine.Step();
	}

	GameObject player, rival;
	WaypointPathHandler gate;
	WaypointPathAI aiGate;
	GameObject[] points;

	/// <summary>The player's gate and the rival's marker on a route of three objects.</summary>
	void Course()
	{
		// Both racers start well behind A, which is at the origin, so no gate fires on the first
		// step.
		player = At(Racer("Player"), 0, 0, -1000);
		rival = At(Racer("Rival"), 0, 0, -2000);
		gate = Make("Gate", typeof(SphereCollider), typeof(WaypointPathHandler)).GetComponent<WaypointPathHandler>();
		gate.collider.isTrigger = true;
		gate.racer = player;
		gate.arrowPrefab = Make("Arrow").transform;
		aiGate = AiGate(rival, 50);
		// A sits at the origin, B at z 500 and C at (300,0,1000); the first test moves C to z 1200
		// part-way through.
		points = new[] { Make("A"), At(Make("B"), 0, 0, 500), At(Make("C"), 300, 0, 1000) };
		GameObject route = Make("Route", typeof(ObjectPathBehavior));
		route.GetComponent<ObjectPathBehavior>().objects = points;
		// Both gates are children of the route, and after one step each sits on A.
		gate.transform.parent = aiGate.transform.parent = route.transform;
		Engine.Step();
	}

	/// <summary>The racer takes every waypoint of the course in turn.</summary>
	void Race(GameObject racer)
	{
		foreach (GameObject point in points) Visit(racer, point.transform.position);
	}

	[Fact]
	public void PlayerThroughEveryWaypointWinsTheRace()
	{
		Course();

		// The arrow clone is put on the UI Indicator layer, scaled by 10 and placed 150 units
		// above the gate at A.
		Near(Vector3.zero, gate.transform.position);
		Near(Vector3.zero, aiGate.transform.position);
		GameObject arrow = Engine.Objects.Single(g => g.name == "Arrow(Clone)");
		Assert.Equal(LayerMask.NameToLayer("UI Indicator"), arrow.layer);
		Near(Vector3.one * 10, arrow.transform.localScale);
		Near(new Vector3(0, 150, 0), arrow.transform.position);

		// The rival taking A moves only its own marker on to B; the player's gate stays on A.
		Visit(rival, Vector3.zero);
		Near(Vector3.zero, gate.transform.position);
		Near(points[1].transform.position, aiGate.transform.position);

		Visit(player, Vector3.zero);
		Near(points[1].transform.position, gate.transform.position);
		// C is moved while the gate still targets B, so when the gate advances it lands on C's new
		// position (300,0,1200).
		At(points[2], 300, 0, 1200);
		Visit(player, points[1].transform.position);
		Near(points[2].transform.position, gate.transform.position);
		Assert.NotEqual(GameState.State.WIN, GameState.status);
		// WIN is set only when the player passes the last point, not at B.
		Visit(player, points[2].transform.position);
		Assert.Equal(GameState.State.WIN, GameState.status);

		// A rival finishing after the player leaves WIN in place, and its marker stops on C.
		Race(rival);
		Assert.Equal(GameState.State.WIN, GameState.status);
		Near(points[2].transform.position, aiGate.transform.position);
		NoExceptions();
	}

	[Fact]
	public void RivalFirstLosesTheRaceAndThePlayerLateStaysAtTheLastWaypoint()
	{
		Course();
		// The rival finishing first sets LOSE; the player finishing afterwards neither changes
		// that nor moves its gate past C.
		Race(rival);
		Assert.Equal(GameState.State.LOSE, GameState.status);
		Race(player);
		Assert.Equal(GameState.State.LOSE, GameState.status);
		Near(points[2].transform.position, gate.transform.position);
		NoExceptions();
	}

	[Fact]
	public void RivalWithinRadiusTakesItsWaypointOutAndBackAlongTheFleetRouteAndLosesAtTheLast()
	{
		GameObject rival = Racer("Rival");
		var fleet = Make("Fleet", typeof(FleetPathHandler)).GetComponent<FleetPathHandler>();
		WaypointPathAI aiGate = AiGate(rival, 50);
		fleet.duels = new[] { At(Make("Duel 1"), 1000, 0, 0), At(Make("Duel 2"), 2000, 0, 0) };
		fleet.sat = At(Make("Sat"), 3000, 0, 0);
		aiGate.transform.parent = fleet.transform;
		Engine.Step();

		// Each duel's marker lies at the duel plus (-300,-50,-200); for example, duel 1 at
		// (1000,0,0) gives a = (700,-50,-200). The marker visits the duels out, the sat at
		// (3000,0,0) shifted to z 500, then the duels in reverse.
		Vector3 a = new Vector3(700, -50, -200), b = new Vector3(1700, -50, -200);
		foreach (Vector3 p in new[] { a, b, new Vector3(3000, 0, 500), b, a }) {
			Assert.NotEqual(GameState.State.LOSE, GameState.status);
			Near(p, aiGate.transform.position);
			// At exactly 50 units, the gate's radius, the marker stays put; at 49 it advances, so
			// only a distance below the radius counts.
			At(rival, p.x + 50, p.y, p.z);
			Engine.Step();
			Near(p, aiGate.transform.position);
			At(rival, p.x + 49, p.y, p.z);
			Engine.Step();
		}
		// LOSE appears only after the fifth and last marker.
		Assert.Equal(GameState.State.LOSE, GameState.status);
	}

	[Fact]
	public void MoonLoopEndsAtItsStartAndAWaypointHandlerJumpsInsideItsBox()
	{
		GameObject rival = Racer("Rival"), player = At(Racer("Player"), 0, 0, -100);
		WaypointPathAI aiGate = AiGate(rival, 10);
		var moon = Make("Moon", typeof(MoonPathTest)).GetComponent<MoonPathTest>();
		// With two points of radius 100, the marker alternates between (100,0,0) and (-100,0,0)
		// and returns to the first after the second.
		moon.count = 2;
		moon.radius = 100;
		aiGate.transform.parent = moon.transform;
		var box = At(Make("Waypoint", typeof(SphereCollider), typeof(WaypointHandler)), 500, 500, 500).GetComponent<WaypointHandler>();
		box.collider.isTrigger = true;
		box.arrowPrefab = Make("Arrow").transform;
		// The waypoint's jump box spans 1000 to 1100 on every axis.
		box.f_minX = box.f_minY = box.f_minZ = 1000;
		box.f_maxX = box.f_maxY = box.f_maxZ = 1100;
		Engine.Step();

		GameObject arrow = Engine.Objects.Single(g => g.name == "Arrow(Clone)");
		// The arrow is placed 3 units from the waypoint.
		Assert.Equal(3f, (arrow.transform.position - box.transform.position).magnitude, 3);
		Near(new Vector3(100, 0, 0), aiGate.transform.position);
		At(rival, 100, 0, 0);
		Engine.Step();
		Near(new Vector3(-100, 0, 0), aiGate.transform.position);
		At(rival, -100, 0, 0);
		Engine.Step();
		Near(new Vector3(100, 0, 0), aiGate.transform.position);

		// A crate at the waypoint's position leaves it in place; entry by the player moves it into
		// the box.
		At(Make("Crate", typeof(BoxCollider)), 500, 500, 500);
		Engine.Step();
		Near(new Vector3(500, 500, 500), box.transform.position);
		At(player, 500, 500, 500);
		Engine.Step();
		Vector3 p = box.transform.position;
		Assert.All(new[] { p.x, p.y, p.z }, c => Assert.InRange(c, 1000f, 1100f));
		// Destroying the player and then stepping twice must raise nothing.
		Object.Destroy(player);
		Engine.Step(2);
		NoExceptions();
	}

	static newEnemyAI_WP Enemy(float speed, params Vector3[] wps)
	{
		var ai = Make("Enemy", typeof(SphereCollider), typeof(newEnemyAI_WP)).GetComponent<newEnemyAI_WP>();
		// The enemy's ship model is its own object, and it flies through the given points in
		// order.
		ai.shipModel = ai.gameObject;
		ai.Movespeed = speed;
		ai.actualWPList = wps.Select(p => At(Make("WP"), p.x, p.y, p.z).transform).ToList();
		return ai;
	}

	static GameObject Player(float x, float z)
	{
		// Reuses any object already tagged Player, so a second call moves the same player.
		GameObject player = GameObject.FindGameObjectWithTag("Player") ?? Make("Player", typeof(SphereCollider));
		player.tag = "Player";
		return At(player, x, 0, z);
	}

	[Fact]
	public void EnemyShipFliesToEachOfItsWaypointsInTurnAndSetsLoseOnlyAtTheLast()
	{
		Player(0, -3000);
		Vector3[] course = { new Vector3(0, 0, 500), new Vector3(600, 0, 800), new Vector3(600, 0, 1400) };
		newEnemyAI_WP ai = Enemy(400, course);
		int reached = 0;
		// A waypoint counts as reached when the enemy comes within 120 units of it, in order; the
		// loop stops on LOSE or after 1000 frames.
		for (int frames = 0; GameState.status != GameState.State.LOSE && frames < 1000; frames++) {
			if (reached < course.Length && (course[reached] - ai.transform.position).magnitude < 120) reached++;
			Engine.Step();
		}
		Assert.Equal(course.Length, reached);
		Assert.Equal(GameState.State.LOSE, GameState.status);
	}

	[Fact]
	public void EnemyShipsTurnAwayFromObstaclesAndPlayersSpeedUpNearThePlayerAndReachAMarkerOffTheZAxis()
	{
		Player(0, -3000);
		newEnemyAI_WP ai = Enemy(300, new Vector3(100, 0, 10000));
		var drone = At(Make("Drone", typeof(SphereCollider), typeof(newEnemyAI)), 5000, 0, 0).GetComponent<newEnemyAI>();
		drone.shipModel = drone.gameObject;
		drone.objectCheckRange = 50;
		drone.Movespeed = 100;
		drone.waypoint = At(Make("Goal"), 5300, 0, 400);
		At(Make("Rock", typeof(SphereCollider)), 5030, 0, 40).tag = "Obstacle";
		Engine.Step(10);
		// The enemy covers 60 units in 10 steps at speed 300 without turning, while the drone,
		// with a rock tagged Obstacle inside its 50-unit check range, turns toward -x.
		Assert.Equal(60f, ai.transform.position.z, 3);
		Assert.Equal(0f, ai.transform.forward.x, 3);
		Assert.True(drone.transform.forward.x < -0.01f);

		// With the player just ahead and to one side, the enemy moves beyond its earlier pace and
		// turns toward -x; within 6 s the drone gets within 100 units of its goal.
		Player(10, 60);
		Engine.Step(10);
		Assert.True(ai.transform.position.z > 121f);
		Assert.True(ai.transform.forward.x < -0.01f);
		Engine.Run(6);
		Assert.True((drone.waypoint.transform.position - drone.transform.position).magnitude < 100);
	}

	static AIFollowPath Follower(float x, bool loop)
	{
		// Each drone starts at (x+50,0,-50), 50 units off its first waypoint (x,0,0); the second
		// waypoint is at (x,0,400) and the waypoint radius is 20.
		GameObject ship = At(Make("Drone", typeof(CharacterController), typeof(ShipPhysics), typeof(AudioSource), typeof(AIPath), typeof(AIFollowPath)), x + 50, 0, -50);
		ship.GetComponent<AIPath>().v_Waypoints = new[] { new Vector3(x, 0, 0), new Vector3(x, 0, 400) };
		ship.GetComponent<AIPath>().f_WaypointRadius = 20;
		var ai = ship.GetComponent<AIFollowPath>();
		ai.b_PathLoop = loop;
		// The clip name includes x, so the sound log tells the two drones apart.
		ai.ac_LaserSound = new AudioClip("laser " + x, 0.2f);
		return ai;
	}

	[Fact]
	public void PathFollowerThrustsAlongItsWaypointsFiresAtTargetsAndDies()
	{
		GameObject target = At(Make("Target", typeof(BoxCollider)), 0, 0, 1500);
		target.tag = "NPC Target";
		target.GetComponent<BoxCollider>().size = Vector3.one * 100;
		AIFollowPath once = Follower(0, false), loop = Follower(1000, true);
		once.b_CanDie = true;
		Engine.Step();
		// After one step both drones sit on their first waypoint, and only the drone at x 0, which
		// faces the target at (0,0,1500), has fired.
		Near(Vector3.zero, once.transform.position);
		Near(new Vector3(1000, 0, 0), loop.transform.position);
		Assert.Equal(new[] { "laser 0" }, Engine.Sounds);

		// After 3 s the one-way drone is beyond z 900 while the looping one has wrapped back below
		// z 0, with six or seven shots logged in all.
		Engine.Run(3);
		Assert.True(once.transform.position.z > 900);
		Assert.True(loop.transform.position.z < 0);
		Assert.InRange(Engine.Sounds.Count, 6, 7);
		// Die stops all further shots, yet both drones keep moving forward.
		once.SendMessage("Die");
		loop.SendMessage("Die");
		Vector3 loopAt = loop.transform.position;
		int shots = Engine.Sounds.Count;
		Engine.Run(1);
		Assert.Equal(shots, Engine.Sounds.Count);
		Assert.True(once.transform.position.z > 1030);
		Assert.True(loop.transform.position.z > loopAt.z + 100);
	}

	static Transform Rock(bool gravity)
	{
		// The template rock sits far below the field, at y -5000, with mass 4; with gravity it
		// gets a Gravity component whose acceleration is 10.
		GameObject rock = At(Make("Rock", typeof(SphereCollider), typeof(Rigidbody)), 0, -5000, 0);
		rock.rigidbody.mass = 4;
		if (gravity) rock.AddComponent<Gravity>().f_Acceleration = 10;
		return rock.transform;
	}

	static AsteroidSpawner Spawner(bool gravity, int initial, int max, bool continuous)
	{
		var field = Make("Field", typeof(AsteroidSpawner)).GetComponent<AsteroidSpawner>();
		field.asteroid_prefabs = new[] { Rock(gravity) };
		// The spawn interval is fixed at 1 s, and asteroids travel 1000 units.
		field.f_MinSpawnTimer = field.f_MaxSpawnTimer = 1;
		field.f_TravelDistance = 1000;
		field.i_InitialAsteroids = initial;
		field.i_MaxAsteroids = max;
		field.b_Continuous = continuous;
		return field;
	}

	/// <summary>
	/// Obstacle-tagged objects are sorted by x, so index i matches the i-th slot along the rotated
	/// field.
	/// </summary>
	static GameObject[] Asteroids() { return GameObject.FindGameObjectsWithTag("Obstacle").OrderBy(g => g.transform.position.x).ToArray(); }

	[Fact]
	public void AsteroidFieldSpreadsItsAsteroidsPushesThemAndReplacesThoseThatLeave()
	{
		AsteroidSpawner field = Spawner(false, 5, 6, true);
		// Rotated 90° about y, the field runs along x: rock i lies within 67 of 200·i, shifted by
		// the 0.4 that one step moves it, and stays on the plane y + z = 0. After 1.1 s, 55
		// further steps of 0.4 move rock 0 by 22 units.
		field.transform.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Step();
		GameObject[] rocks = Asteroids();
		Assert.Equal(5, rocks.Length);
		for (int i = 0; i < 5; i++) {
			Vector3 p = rocks[i].transform.position;
			Assert.InRange(p.x, 200 * i - 67 + 0.4f, 200 * i + 67 + 0.4f);
			Assert.InRange(p.y + p.z, -0.01f, 0.01f);
		}
		float x = rocks[0].transform.position.x;
		Engine.Run(1.1f);
		Assert.Equal(6, Asteroids().Length);
		Assert.Equal(x + 55 * 0.4f, rocks[0].transform.position.x, 2);
		// After 13 more seconds the farthest rock has left and been destroyed while the count
		// holds at the maximum of 6; a destroyed rock is replaced within a second.
		Engine.Run(13);
		Assert.True(rocks[4] == null);
		Assert.True(rocks[3] != null);
		Assert.Equal(6, Asteroids().Length);
		Object.Destroy(rocks[3]);
		Engine.Run(1.1f);
		Assert.Equal(6, Asteroids().Length);
	}

	[Fact]
	public void OneOffAsteroidFieldStopsSpawningForGoodAtItsMaximum()
	{
		// For the one-off field with gravity, the first rocks start 0.3 to 0.5 off the y + z = 0
		// plane; the field reaches its maximum of 3 after a second, and after 60 s every rock has
		// gone with none replaced.
		Spawner(true, 2, 3, false);
		Engine.Step();
		Assert.All(Asteroids(), r => Assert.InRange(r.transform.position.y + r.transform.position.z, 0.3f, 0.5f));
		Engine.Run(1.1f);
		Assert.Equal(3, Asteroids().Length);
		Engine.Run(60);
		Assert.Empty(Asteroids());
	}

	[Fact]
	public void PriorityQueueGivesLowestPriorityFirstTiesInOrderAndReplaceMovesAValue()
	{
		// Lower priorities come out first, and equal priorities keep their insertion order;
		// Replace moves "late" from 5 to 1, after "first" and "second".
		var q = new PriorityQueue<int, string>();
		q.Enqueue("late", 5);
		q.Enqueue("first", 1);
		q.Enqueue("second", 1);
		q.Enqueue("last", 5);
		q.Replace("late", 5, 1);
		Assert.Equal(new[] { "first", "second", "late", "last" }, new[] { q.Dequeue(), q.Dequeue(), q.Dequeue(), q.Dequeue() });
		Assert.True(q.IsEmpty);
	}

	[Fact]
	public void PriorityQueueReplaceThatEmptiesAPriorityDropsIt()
	{
		var q = new PriorityQueue<int, string>();
		q.Enqueue("a", 1);
		q.Enqueue("b", 2);
		// Moving "a" from 1 to 3 empties priority 1, so "b" at 2 comes out first and "a" at 3
		// last.
		q.Replace("a", 1, 3);
		Assert.Equal("b", q.Dequeue());
		Assert.Equal("a", q.Dequeue());
		Assert.True(q.IsEmpty);
	}
}
