/*
 * Spawns pong balls under this object while play is running and destroys them all once the game
 * returns to the menu.
 */
using UnityEngine;

public class BallManager : MonoBehaviour {

	public Transform ballPrefab;
	public float initialSpeed = 5f;

	void Start () {
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Pong Balls"), LayerMask.NameToLayer("Pong Balls"));
	}

	void Update(){
		if (PongGameState.status == PongGameState.State.Menu)
			foreach (Transform child in transform)
				if (child != transform)
					Destroy(child.gameObject);
	}

	public void spawnBall(){
		Vector3 position = transform.position;
		// X is ±1 and Y is ±(0.25 to 1), scaled by initialSpeed: with 5, a roll of (-1, 0.5) gives
		// (-5, 2.5, 0).
		Vector3 velocity = new Vector3(RandomSign(), RandomSign() * Random.Range(.25f, 1f), 0)*initialSpeed;
		spawnBall(position, velocity);
	}

	private float RandomSign() { // Returns either 1 or -1
		return (Random.value < .5 ? 1 : -1);
	}

	public void spawnBall(Vector3 position, Vector3 velocity){
		if (PongGameState.status == PongGameState.State.Playing){
			audio.Play();
			Transform ball = (Transform) Transform.Instantiate(ballPrefab, position, Quaternion.identity);
			ball.rigidbody.velocity = velocity;
			// Parenting lets Update find and destroy the ball.
			ball.parent = transform;
		}
	}
}
