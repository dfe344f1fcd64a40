/*
 * Parents the camera to the player on start. Once a Die message arrives, it detaches the camera
 * and holds it 20 units behind the spot of death. After two seconds in GAMEOVER it switches the
 * state to LOSE.
 */
using UnityEngine;

using GameData;

public class FirstPersonCamera : MonoBehaviour {
	public Camera playerCamera;
	private bool b_IsDead;
	private Vector3 v_DeathLocation;
	private float deathTime;
	
	// Use this for initialization
	void Start () {
		int layer = LayerMask.NameToLayer("Player");
		gameObject.layer = layer;
		playerCamera.transform.parent = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(this.enabled && playerCamera) {
			if(!b_IsDead) {
				// While the player is alive this keeps the latest frame time, so after death it
				// marks the moment the player died.
				deathTime = Time.time;
			} else {
				playerCamera.transform.parent = null;
				playerCamera.transform.position = v_DeathLocation - transform.forward*20;
				if(Time.time - deathTime > 2 && GameState.status == GameState.State.GAMEOVER) {
					GameState.status = GameState.State.LOSE;
				}
			}
		}
	}

	void changeChildrenLayer (Transform t, int layer) {
		foreach(Transform child in t) {
			if(child != t) {
				child.gameObject.layer = layer;
				changeChildrenLayer(child,layer);
			}
		}
	}
	
	void Die() {
		b_IsDead = true;
		v_DeathLocation = transform.position;
	}
}
