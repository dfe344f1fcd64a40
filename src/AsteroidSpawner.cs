/*
 * Spawns randomly chosen asteroid prefabs inside a sphere around this object, pushes each along
 * the forward axis, and destroys any that go past f_TravelDistance. Start spreads the first batch
 * along the travel line. Update spawns on a random timer while fewer than i_MaxAsteroids are
 * alive. When not continuous, it stops once i_MaxAsteroids have been spawned in total.
 */
using UnityEngine;
using System.Collections.Generic;

public class AsteroidSpawner : MonoBehaviour {
	
	public Transform[] asteroid_prefabs;
	public float f_MinSpawnTimer = 10;
	public float f_MaxSpawnTimer = 20;
	public float f_SpawnRadius = 100;
	public float f_TravelDistance = 10000;
	public float f_InitialForce = 1000;
	public int i_MaxAsteroids = 10;
	public int i_InitialAsteroids = 10;
	public bool b_Continuous = true;
	
	private bool b_ContinueSpawning = true;
	
	private int i_SpawnedAsteroids;
	private float f_NextSpawnTime = 0;
	private HashSet<Transform> h_Asteroids;
	private HashSet<Transform> h_RemovedAsteroids;
	
	
	void Start () {
		h_Asteroids = new HashSet<Transform>();
		h_RemovedAsteroids = new HashSet<Transform>();
		
		for (int count=0; count < i_InitialAsteroids; count++) {
			Transform t = spawnAsteroid();
			
			// With f_TravelDistance 10000 and 10 initial asteroids, each gets a 1000-unit section,
			// so asteroid 3 lands at 3000 plus or minus up to 333.
			float sectionDist = f_TravelDistance/i_InitialAsteroids;
			float sectionPosition = sectionDist * count + Random.Range(-sectionDist/3, sectionDist/3);
			t.position = transform.position + transform.forward * sectionPosition;
			
			Gravity g = t.GetComponent<Gravity>();
			if(g != null) {
				// Also shifts the asteroid along its Gravity direction by a distance scaled by its
				// section position and the acceleration.
				t.position += g.v_Direction.normalized * sectionPosition * g.f_Acceleration/10;
			}
		}
		
	}
	
	void Update () {
		
		if(!b_Continuous && i_SpawnedAsteroids >= i_MaxAsteroids) {
			b_ContinueSpawning = false;
		}
		if(b_ContinueSpawning && (Time.time >= f_NextSpawnTime && h_Asteroids.Count < i_MaxAsteroids)) {
			spawnAsteroid();
		}
		
		// Far asteroids are gathered in a separate set because the main set cannot change while it
		// is being enumerated.
		h_RemovedAsteroids.Clear();
		// Asteroids destroyed elsewhere leave the set, so they no longer count toward the maximum.
		h_Asteroids.RemoveWhere(t => t == null);
		foreach(Transform t in h_Asteroids) {
			// Asteroids more than f_TravelDistance from the spawner are destroyed.
			if((t.position - transform.position).magnitude > f_TravelDistance) {
				h_RemovedAsteroids.Add(t);
			}
		}
		foreach (Transform t in h_RemovedAsteroids) {
			h_Asteroids.Remove(t);
			Destroy(t.gameObject);
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawWireSphere(transform.position, f_SpawnRadius);
		Gizmos.DrawLine(transform.position, transform.position + transform.forward * f_TravelDistance);
	}
	
	private Transform spawnAsteroid() {
		//set timer for the next spawn
		f_NextSpawnTime = Time.time + Random.Range(f_MinSpawnTimer, f_MaxSpawnTimer);
		
		//get a random asteroid prefab to spawn
		int astIndex = Random.Range(0, asteroid_prefabs.Length);
		//set the spawn point
		Vector3 point = transform.position + Random.insideUnitSphere * f_SpawnRadius;
		
		//spawn the asteroid
		Transform t = (Transform) Instantiate(asteroid_prefabs[astIndex], point, Quaternion.identity);
		//set its attributes/values
		t.tag = "Obstacle";
		// The force is scaled by mass, so every prefab gets the same starting change in speed.
		t.rigidbody.AddForce(transform.forward * f_InitialForce * t.rigidbody.mass);
		
		h_Asteroids.Add(t);
		
		if(!b_Continuous) {
			i_SpawnedAsteroids++;
		}
		return t;
	}
}
