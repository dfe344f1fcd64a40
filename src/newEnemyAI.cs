using UnityEngine;
using System.Collections.Generic;


/*
 * newEnemyAI:
 * 
 * Basic script that makes the AI aim towards a given 
 * waypoint while avoiding obstacles and keeping at the same
 * constant speed.
 * 
 * Last updated: 2014-03-04
 * 
 */

public class newEnemyAI : MonoBehaviour {
	
	public GameObject waypoint;
	public GameObject shipModel;
	public float RotationSpeed=1.5f;
	public float Movespeed=3.0f;
	public float objectCheckRange = 1.5f; //how close it needs to get before it starts trying to avoid an object
	private Vector3 direction; //the vector3 direction the ship is facing (a BIT redundant)
	private float shipRad;

	
	// Use this for initilisation
	void Start () {
		direction = new Vector3();
		shipRad = getObjectRadius(shipModel);
	}
	
	
	void Update () {
		// The steering vector is rebuilt every frame from scratch as the sum of avoidance and goal
		// pulls.
		direction = new Vector3(0,0,0); // reset the direction vector
		List<GameObject> nearbyObstacles = new List<GameObject>(); //list of obstacles within range
		nearbyObstacles = findNearbyObstacles(objectCheckRange); //find the obstacles within range
		
		foreach (GameObject objects in nearbyObstacles) {
			//==== avoid all nearby obstacles ====
			rotateAwayFrom(objects.transform.position, 1.1f); //move away from the objects
		}
		
		rotateToFace(waypoint.transform.position, 1); //make it face the waypoint
		
		rotateAndMove(); //call the method that deals with making it spin and move in its direction
		


	}
	
	
	bool isMyWaypoint (GameObject wayp) { //function checks to see if the gameobject passed in is the same as this ship's waypoint
		bool result = false; //by default the answer is no
		
		// Compares instance IDs, so it only matches the exact same object, not a copy of it.
		if(waypoint.GetInstanceID() == wayp.GetInstanceID()) {
			result = true;
		}
		
		return result; //return the answer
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
			// The gap between surfaces, not centres. Example: centres 10 apart, radii 3 and 2,
			// gives a gap of 5.
			float dist = Vector3.Distance(transform.position, obstacle.transform.position)- (obstacleRad+shipRad);
			if(dist < maxDist)
				nearby.Add(obstacle);
		}
		
		return nearby; //return the list
	}
	
	float getObjectRadius(GameObject obj) {//function returns the radius of the object passed in. The radius is very important, since it allows the algorithm to adjust correctly for different objects
		// Half-extents of the world-space bounds, so this needs a collider and is only an estimate
		// for shapes that are not spheres.
		Vector3 extents = obj.collider.bounds.max-obj.collider.bounds.center; //the greatest x y or z value of the object calculated by taking the centre away from the bounds extremes
		
		return getVectorMax(extents);}
	
	float getVectorMax(Vector3 vec) {//calculate the maximum value of the x, y, or z component of a vector3
		// Returns the largest half-extent, which treats the object as a sphere around its biggest
		// axis.
		float value = vec[0]; //default value of x
		
		if(vec[1]>value) {
			value = vec[1];
		}
		if(vec[2]>value) {
			value = vec[2];
		}
		
		return value;}
	
	void rotateAndMove() { //deals with making it spin and move in the direction it is facing
		
		Quaternion goalRot = Quaternion.LookRotation(direction.normalized); //calculate the results for the spin necessary to make it go where it wants to go
		// Turning stops within 5 degrees of the target to avoid endless tiny slerps. If direction
		// is zero, LookRotation has no valid heading.
		if(Vector3.Angle(transform.forward, direction)>5) //the a while loop cannot be used here, since nothing else would get done while this happens. Instead you can just increment the rotation until it eventually rotates into proper position
			transform.rotation = Quaternion.Slerp(transform.rotation, goalRot, Time.deltaTime*RotationSpeed); //incrament rotation
		
		transform.Translate(Vector3.forward*Time.deltaTime*Movespeed); //move it in the direction it is facing
		
		
		// Only logs; reaching the waypoint does not change the target.
		if(Vector3.Distance(transform.position, waypoint.transform.position)<100) { //Determine whether to advance waypoints or not
			Debug.Log("Trigger Gaddamnit!");
		}
	}

	
}
