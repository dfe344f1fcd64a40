/*
 * Moves this checkpoint through a PathBehavior's waypoints as the racer passes through its
 * trigger. At the last waypoint it sets the game state to WIN unless the state is already LOSE.
 * SetPath places it at waypoint 0 and sets the last index that OnTriggerEnter relies on. Each
 * frame an arrow, sized by distance, hovers above the checkpoint and points at the Player.
 */
using UnityEngine;

public class WaypointPathHandler : MonoBehaviour {

    public GameObject racer;
    public PathBehavior path;
    private int index;
    private int maxIndex;

    /// ARROW ///

    public Transform arrowPrefab;
    GameObject arrow;


	// Update is called once per frame
	void Update () {
        // Update arrow.
        if (arrow == null) {
            // Create new arrow.
            arrow = ((Transform)Instantiate(arrowPrefab, this.transform.position, Quaternion.identity)).gameObject;
            arrow.layer = LayerMask.NameToLayer("UI Indicator");
        }

        /////////////
        // PLAYER STUFF
        //////////////////

        GameObject player = GameObject.FindGameObjectWithTag("Player");

        // SCALE
        if (player != null) {
            float tempDist = (arrow.transform.position - player.transform.position).magnitude;
            // The distance uses the arrow's previous position. At 2000 units the scale is 20, and
            // the hover offset below becomes 20 * 5 + 100 = 200.
            float tempScale = tempDist / 100;
            arrow.transform.localScale = new Vector3(1,1,1) * tempScale;

            // END SCALE

            arrow.transform.LookAt(player.transform.position);
            arrow.transform.position = this.transform.position + (arrow.transform.up * ( (tempScale * 5) + 100 ) );
            // These turns come after positioning, so they change only which way the arrow model
            // faces, not where it sits.
            arrow.transform.Rotate(Vector3.right, 90, Space.Self);
            arrow.transform.Rotate(Vector3.up, 90, Space.Self);
        }
	}

    void Start() {
        index = 0;
    }

    void SetPath(PathBehavior path) {
        this.path = path;
        Vector3 startPos = path.GetPosition(0);
        this.transform.position = startPos;
        maxIndex = path.NumWaypoints - 1;
    }

    void OnTriggerEnter(Collider other) {
        if (ContainsCollider(other)) {
            if (index == maxIndex && GameData.GameState.status != GameData.GameState.State.LOSE) {
                GameData.GameState.status = GameData.GameState.State.WIN;
            }
            else if (index < maxIndex) {
                index++;
                Vector3 nextPos = path.GetPosition(index);
                this.transform.position = nextPos;
            }
        }
    }

    bool ContainsCollider(Collider collider) {
        // Check if collider is racer.
        if (collider.GetInstanceID() == racer.GetInstanceID())  {
            return true;
        }

        // Check if collider is in any of racer's children.
        Collider[] children = racer.GetComponentsInChildren<Collider>();
        foreach(Collider child in children) {
            if (collider.GetInstanceID() == child.GetInstanceID()) {
                return true;
            }
        }

        return false;
    }
}
