/*
 * Uses the positions of the listed objects, in array order, as path waypoints read fresh on each
 * call, and sends itself in a SetPath message on start.
 */
using UnityEngine;

public class ObjectPathBehavior : MonoBehaviour, PathBehavior {
	public GameObject[] objects;

	// Use this for initialization
	void Start () {
		BroadcastMessage("SetPath",this);
	}

	public int NumWaypoints {
		get {
			return objects.Length;
		}
	}

	public Vector3 GetPosition(int index) {
		Vector3 waypoint = objects[index].transform.position;
		return waypoint;
	}

	void OnDrawGizmos () {
		for(int i = 0; i < objects.Length; ++i) { 	
			Vector3 center = objects[i].transform.position;
			Gizmos.DrawWireSphere(center,200);
		}
	}

}
