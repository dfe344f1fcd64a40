/*
 * Each frame after Update, turns this object toward the main camera.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {
	void LateUpdate() {
		transform.LookAt(Camera.main.transform, transform.up);
    }
}
