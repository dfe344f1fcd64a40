using UnityEngine;

public class WaypointPathAI : MonoBehaviour {
    public GameObject racer;
    public PathBehavior path;
    public float radius;
    private int index;
    private int maxIndex;
    private GameObject arrow;

	// Update is called once per frame
	void Update () {

        // Check to see if the racer is within a sphere of radius my position .
        if (CloseEnough()) {
            // The last waypoint counts as a loss unless the win state was already set. The index
            // does not advance here, so this branch repeats every frame while the racer stays
            // close.
            if (index == maxIndex && GameData.GameState.status != GameData.GameState.State.WIN) {
                GameData.GameState.status = GameData.GameState.State.LOSE;
            }
            else if (index < maxIndex) {
                index++;
                Vector3 nextPos = path.GetPosition(index);
                this.transform.position = nextPos;
            }
        }
	}

    void Start() {
        index = 0;
    }

    void SetPath(PathBehavior path) {
        this.path = path;
        Vector3 startPos = path.GetPosition(0);
        this.transform.position = startPos;
        // This is the last valid index. For example, 5 waypoints give maxIndex 4.
        maxIndex = path.NumWaypoints - 1;
    }

    // Checks if the distance between the player and the waypoint position is lower than the given radius.
    bool CloseEnough() {
        Vector3 playerPos = racer.transform.position;
        Vector3 myPos = this.transform.position;

        float distance = Vector3.Distance(playerPos, myPos);

        // The test is strict, so a racer at exactly the radius is not close enough.
        return distance < radius;
    }

    void OnDrawGizmos() {
        Vector3 pos = this.transform.position;
        Gizmos.DrawWireSphere(pos, radius);
    }
}
