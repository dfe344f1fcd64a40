/*
 * Places waypoints evenly on an XZ circle of the given radius about the world origin and sends
 * itself in a SetPath message on start.
 */
using UnityEngine;

public class MoonPathTest : MonoBehaviour, PathBehavior {
	public int count;
	public int radius;

	// Use this for initialization
	void Start () {
		BroadcastMessage("SetPath",this);
	}

	public int NumWaypoints {
		get {
			// The extra index reaches angle 2π, which repeats waypoint 0 and closes the loop.
			return count+1;
		}
	}

	public Vector3 GetPosition(int index) {
		Vector3 waypoint = new Vector3(radius*Mathf.Cos(index*2*Mathf.PI/count),0,radius*Mathf.Sin(index*2*Mathf.PI/count));
		return waypoint;
	}

	void OnDrawGizmos () {
		for(int i = 0; i < count; ++i) { 	
			Gizmos.DrawWireSphere(new Vector3(radius*Mathf.Cos(i*2*Mathf.PI/count),0,radius*Mathf.Sin(i*2*Mathf.PI/count)),200);
		}
	}

}
