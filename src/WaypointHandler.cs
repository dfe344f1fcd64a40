/*
 * Keeps a target that jumps to a random point inside a configured box whenever any collider enters
 * its trigger. An arrow on the UI Indicator layer hovers over the target and points at the object
 * tagged Player. The editor gizmo draws that box.
 */
using UnityEngine;

public class WaypointHandler : MonoBehaviour {


    public float f_minX;
    public float f_maxX;
    public float f_minY;
    public float f_maxY;
    public float f_minZ;
    public float f_maxZ;

    public Transform arrowPrefab;
    GameObject arrow;

    void Update() {
        if (arrow == null) {
            // Create new arrow.
            arrow = ((Transform)Instantiate(arrowPrefab, this.transform.position, Quaternion.identity)).gameObject;
            arrow.layer = LayerMask.NameToLayer("UI Indicator");
        }

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
            arrow.transform.LookAt(player.transform.position);
        // This is placed after LookAt, so the 3-unit offset follows the arrow's up axis, which
        // tilts as the arrow aims at the player.
        arrow.transform.position = this.transform.position + (arrow.transform.up * 3);
    }

    void OnTriggerEnter( Collider other )
    {
        Vector3 newPosition = new Vector3();
        newPosition.x = Random.Range(f_minX, f_maxX);
        newPosition.y = Random.Range(f_minY, f_maxY);
        newPosition.z = Random.Range(f_minZ, f_maxZ);
        this.transform.position = newPosition;
    }

    void OnDrawGizmos()
    {
        Vector3 center = new Vector3((f_maxX+f_minX)/2, (f_maxY+f_minY)/2, (f_maxZ+f_minZ)/2);
        Vector3 size = new Vector3((f_maxX-f_minX), (f_maxY-f_minY), (f_maxZ-f_minZ));
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(center, size);
    }
}
