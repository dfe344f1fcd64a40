using UnityEngine;

public class ArrowIndicator : MonoBehaviour {
	public Transform arrowPrefab;

	GameObject arrow;

	void Update() {
		// Make sure arrow exists
		if (arrow == null) {
			// The arrow is created again whenever it is missing, for example after it is
			// destroyed.
			arrow = ((Transform) Instantiate(arrowPrefab, this.transform.position, Quaternion.identity)).gameObject;
			// Put the arrow on its own layer so the main camera doesn't see it
			arrow.layer = LayerMask.NameToLayer("UI Indicator");
		}

		// Make arrow visibility match this arrow indicator
		arrow.renderer.enabled = this.renderer.enabled;

		// Find player
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		// Place (reference/camera relative) arrow position
		// Make sure everything is still valid
		if (player != null && this.renderer.enabled)	{
			// Get distance to camera
			float distToCamera = (arrow.transform.position - player.transform.position).magnitude;

			// Find the scale factor for this distance (100 to camera matches original)
			float scaleFactor = distToCamera / 100;

			// Apply scale
			arrow.transform.localScale = new Vector3(1,1,1)*scaleFactor;
			
			// Make it face player
			arrow.transform.LookAt(player.transform.position);
			
			// Move it up
			arrow.transform.position = this.transform.position + arrow.transform.up * ((scaleFactor * 5)+ 100);
			
			// Rotate it properly - extra 90 is to align to target direction
			arrow.transform.Rotate(Vector3.right, 90, Space.World);
			// These world-space turns run after LookAt, so removing or reordering them changes
			// where the arrow points.
			arrow.transform.Rotate(Vector3.up, 90, Space.World);
		}
	}
}
