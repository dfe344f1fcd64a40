/*
 * Stores waypoint positions for path followers to read by index.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AIPath : MonoBehaviour
{

	public Vector3[] v_Waypoints;
	public float f_WaypointRadius = 10;
	public bool b_StartAtFirstWaypoint = true;

	public Vector3 this[int i] {
		get { return v_Waypoints[i]; }
		set { v_Waypoints[i] = value; }
	}

	public int numWaypoints {
		get { return v_Waypoints.Length; }
	}

	/// <summary>
	/// Start also runs in edit mode, so the jump to waypoint 0 happens only in play mode.
	/// </summary>
	void Start ()
	{
		if(Application.isPlaying && b_StartAtFirstWaypoint) {
			transform.position = v_Waypoints[0];
		}
	}

	void Update ()
	{
	}


}
