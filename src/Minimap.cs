using UnityEngine;

/// <summary>
/// Keeps the minimap camera 1000 units behind the player on the horizontal plane at a fixed height
/// offset, always looking at the player.
/// </summary>
public class Minimap : MonoBehaviour {

	public Transform player;
	private float yPos;

	private Vector3 cameraPos;
	private Quaternion cameraRot;

	// Use this for initialization
	void Start () {
		// Height offset captured once at start; later height changes of the player carry the
		// camera with them.
		yPos = transform.position.y - player.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = player.forward;
		// Flattening before normalizing keeps the camera distance at 1000 regardless of pitch; a
		// straight-up forward gives a zero vector.
		pos.y = 0;
		pos = player.position + pos.normalized*-1000;
		pos.y = player.position.y + yPos;
		transform.position = pos;
		transform.LookAt(player);
	}
}
