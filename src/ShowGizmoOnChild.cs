/*
 * When selected, asks the parent's components to draw their selected-state gizmos.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShowGizmoOnChild : MonoBehaviour {
	void OnDrawGizmosSelected() {
		transform.parent.SendMessage("OnDrawGizmosSelected");
	}
}
