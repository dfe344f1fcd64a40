using UnityEngine;

/// <summary>
/// A list of waypoints; path scripts hand themselves to the waypoint handlers through SetPath.
/// </summary>
public interface PathBehavior {
	int NumWaypoints { get; }

	Vector3 GetPosition(int index);
}
