using UnityEngine;
using System.Collections.Generic;



/* newEnemyAI_WP:
 * 
 * Enemy Ai script that rotates the ship towards a given
 * waypoint list. Use the inspector to set up the waypoints.
 * 
 * ** requires game state script ** 
 * 
 * Last updated: 2014-04-03 
 *
 */



public class newEnemyAI_WP : MonoBehaviour {
	
	/// <summary>
	/// Easy, Medium and Hard map to 1, 2 and 3.
	/// </summary>
	public enum difficulty { Easy = 1, Medium = 2, Hard = 3 };
	
	
	public List<Transform> actualWPList;
	public GameObject shipModel;
	public float RotationSpeed=1.5f; //how fast it turns
	public float Movespeed=400.0f; //how fast it goes normally
	public float objectCheckRange = 20.0f; //how close it needs to get before it starts trying to avoid an object
	private Vector3 direction; //the vector3 direction the ship is facing (a BIT redundant)
	
	private float currentSpeed;
	private float maxspeed; //the maximum speed
	private float minspeed; //the minimum speed 
	
	private bool returning; //does the npc return to the starting point
	
	private float shipRad; //the radius of the ship (from its centre to edge)
	
	private int currentWP; //the index of the current waypoint
	
	
	GameObject wpObject;
	
	
	// Use this for initialisation
	void Start () {
		//all the variables are initialised
		currentWP = 0;
		direction = new Vector3();
		shipRad = getObjectRadius(shipModel);
		
		// The starting speed is fixed at 300. accel then moves it toward the goal by 1 unit per
		// frame, so the rate depends on frame rate.
		currentSpeed = 300;
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
		if(this.enabled) {
			direction = new Vector3(0,0,0); // reset the direction vector
			
			List<GameObject> nearbyObstacles = new List<GameObject>(); //list of obstacles within range
			List<GameObject> nearbyPlayers = new List<GameObject>();//list of playrs within range
			
			// Advances the waypoint before steering, so the ship aims at the new target in the
			// same frame.
			checkWP(); //see if the ship has arrived at a waypoint
			
			nearbyObstacles = findNearbyObstacles(objectCheckRange); //find the obstacles within range. (based on the object check range)
			// Players are avoided within two thirds of the obstacle range. Example: 20 / 1.5 gives
			// about 13.3.
			nearbyPlayers = findNearbyPlayers(objectCheckRange/1.5f);//get nearby players. 
			
			foreach (GameObject objects in nearbyObstacles) {
				//==== avoid all nearby obstacles ====
				rotateAwayFrom(objects.transform.position, 0.8f); //move away from the objects
			}
			
			foreach (GameObject playas in nearbyPlayers) {
				//==== avoid all nearby players ====
				rotateAwayFrom(playas.transform.position, 0.8f); //move away from the player
			}
			
			// The list must be non-empty, or this indexing throws.
			rotateToFace(actualWPList[currentWP].position, 1); //make it face the waypoint
			
			// Touched means within 120 units, the distance checkWP counts as reached.
			if(currentWP==actualWPList.Count-1 && Vector3.Distance(transform.position, actualWPList[currentWP].position)<120) {//if the ship has touched the last waypoint, the game over screen is shown.
				GameData.GameState.status = GameData.GameState.State.LOSE;
			}
			
			// Speeds up when the player is within 1200 units or lies within 80 degrees of the
			// ship's forward. Needs an object tagged "Player" in the scene.
			if(Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Player").transform.position)< 1200 || Vector3.Angle(GameObject.FindGameObjectWithTag("Player").transform.position-transform.position, transform.forward)< 80)//adjust speed based on how close the player is and whether it is ahead
			{
				// The goal speed is only 80 above normal. Example: from 400, reaching 480 takes 80
				// frames.
				accel(Movespeed+80);
				rotateAndMove(currentSpeed); //speed it up
			}else{
				accel(Movespeed);
				rotateAndMove(currentSpeed);//maintain speed
			}
			

		}
	
	}
	
	void accel(float goal) {
		if(currentSpeed<goal) { //accelerate the ship by 1 more point, if it isnt going fast enough
			currentSpeed++;
		}else if (currentSpeed>goal) {
			currentSpeed--;
		}
	
	}
	
	void rotateToFace(Vector3 point, float magnitude) { //this is a helper function: it adds on a vector which points to the position it is passed, scaled by the magnitude
		direction = direction + (point - transform.position).normalized * magnitude;	
	}
	
	void rotateAwayFrom(Vector3 point, float magnitude) { //same function as above, but with it facing away from the point instead. (pretty straightforward function)
		direction = direction + (transform.position - point).normalized * magnitude;
	}
	
	List<GameObject> findNearbyObstacles(float maxDist) { //function returns a list of all the obstacles nearby, maxDist is the distance which is 'close' to th obstacle
		List<GameObject> ObstacleCollection = new List<GameObject>(GameObject.FindGameObjectsWithTag("Obstacle")); //gets a list of all obstacles in the game
		List<GameObject> nearby = new List<GameObject>(); //list of nearby obstacles
		
		
		foreach(GameObject obstacle in ObstacleCollection) { //find all the obstacles nearby to it
			float obstacleRad = getObjectRadius(obstacle);
			float dist = Vector3.Distance(transform.position, obstacle.transform.position)-(obstacleRad+shipRad);
			if(dist < maxDist)
				nearby.Add(obstacle);
		}
		
		return nearby; //return the list
	}
	
	List<GameObject> findNearbyPlayers(float maxDist) { //function returns a list of all the players nearby, maxDist is the distance which is 'close' to the player
		List<GameObject> PlayerCollection = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player")); //gets a list of all players in the game
		List<GameObject> nearby = new List<GameObject>(); //list of nearby players
		
		
		foreach(GameObject player in PlayerCollection) { //find all the players nearby to it
			float playerRad = getObjectRadius(player);
			float dist = Vector3.Distance(transform.position, player.transform.position)-(playerRad+shipRad);
			if(dist < maxDist)
				nearby.Add(player);
		}
		
		return nearby; //return the list
	}
	
	float getObjectRadius(GameObject obj) {//function returns the radius of the object passed in. The radius is very important, since it allows the algorithm to adjust correctly for different objects
		Vector3 extents = obj.collider.bounds.max-obj.collider.bounds.center; //the greatest x y or z value of the object calculated by taking the centre away from the bounds extremes
		
		return getVectorMax(extents);}
	
	float getVectorMax(Vector3 vec) {//calculate the maximum value of the x, y, or z component of a vector3
		float value = vec[0]; //default value of x
		
		if(vec[1]>value) {
			value = vec[1];
		}
		if(vec[2]>value) {
			value = vec[2];
		}
		
		return value;}
	
	void rotateAndMove(float speed) { //deals with making it spin and move in the direction it is facing. The speed param adjusts its speed based on its current proximity to the player
		
		Quaternion goalRot = Quaternion.LookRotation(direction.normalized); //calculate the results for the spin necessary to make it go where it wants to go
		if(Vector3.Angle(transform.forward, direction)>5) //the a while loop cannot be used here, since nothing else would get done while this happens. Instead you can just increment the rotation until it eventually rotates into proper position
			transform.rotation = Quaternion.Slerp(transform.rotation, goalRot, Time.deltaTime*RotationSpeed); //incrament rotation
		
		transform.Translate(Vector3.forward*Time.deltaTime*speed); //move it in the direction it is facing
	}
	

	
	void checkWP() { //this function decides whether to move onto the next waypoint or not
		// A waypoint counts as reached within 120 units. The index stops at the last waypoint and
		// never wraps.
		if(Vector3.Distance(transform.position, actualWPList[currentWP].position)<120) { //Determine whether to advance waypoints or not
			if (currentWP < actualWPList.Count-1) { //advance the waypoints as long as there are waypoints to advance to
				currentWP++;}
		}
	}
}
