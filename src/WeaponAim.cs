using UnityEngine;

public class WeaponAim : MonoBehaviour {

	public Camera playerCamera;
	public GameObject crosshair;
	public float aimDistance = 2000;

	void Update () {
		// Find where the player is aiming, specifically where the mouse is pointing at.
		Vector3 aimPoint = playerCamera.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, aimDistance));

		// Make this turret look at that point.
		this.transform.LookAt(aimPoint);
	
		if (crosshair != null) {
			crosshair.transform.position = aimPoint;
		}
	}
}
