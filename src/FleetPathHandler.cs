/*
 * Hands itself to this object and its children through SetPath at start. It then serves 2n+1
 * waypoints for n duels: each duel offset by (-300, -50, -200), a point 500 past sat on z, then
 * the duels again in reverse.
 */
using UnityEngine;

public class FleetPathHandler : MonoBehaviour, PathBehavior {
	public GameObject[] duels;
	public GameObject sat;

	// MonoBehavior Methods
	void Start () {
		BroadcastMessage("SetPath", this);
	}

	// PathBehavior Properties
	public int NumWaypoints {
		get { return 2*duels.Length+1; }
	}

	// PathBehavior Methods
	public Vector3 GetPosition(int index) {
		if (index < duels.Length)	{
			Vector3 pos = duels[index].transform.position;
			pos.x -= 300;
			pos.y -= 50;
			pos.z -= 200;
			return pos;
		}
		else if (index == duels.Length)	{
			Vector3 pos = sat.transform.position;
			pos.z += 500;
			return pos;
		}
		else {
			// With three duels, indices 4, 5 and 6 map back to duels 2, 1 and 0.
			int i = 2*duels.Length - index;
			Vector3 pos = duels[i].transform.position;
			pos.x -= 300;
			pos.y -= 50;
			pos.z -= 200;
			return pos;
		}
	}
}
