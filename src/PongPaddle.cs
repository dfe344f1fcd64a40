using UnityEngine;

/*
 * Pong Paddle:
 * 
 * Attaches to each player's paddle. Player 1 moves it up with W and
 * down with S; player 2's paddle, while PongGameState.p2isAI is set,
 * moves by itself toward the height of the nearest ball. Either way it
 * moves at most speed units a second and stays between minY and maxY.
 * 
 * Last updated: 2026-12-13
 */

public class PongPaddle : MonoBehaviour {
	
	public ScoreTrigger.Players player;
	public float speed = 10;
	public float minY = -4;
	public float maxY = 4;
	
	void Update () {
		// Time only runs while Playing, so the paddles rest in the menu, the pause and the game over.
		float step = speed * Time.deltaTime;
		float y = transform.position.y;
		
		if (player == ScoreTrigger.Players.Player1) {
			if (Input.GetKey(KeyCode.W))
				y += step;
			if (Input.GetKey(KeyCode.S))
				y -= step;
		}
		else if (PongGameState.p2isAI) {
			NormalBall nearest = null;
			foreach (NormalBall ball in FindObjectsOfType(typeof(NormalBall))) {
				if (nearest == null || Vector3.Distance(ball.transform.position, transform.position) < Vector3.Distance(nearest.transform.position, transform.position))
					nearest = ball;
			}
			if (nearest != null)
				y += Mathf.Clamp(nearest.transform.position.y - y, -step, step);
		}
		
		transform.position = new Vector3(transform.position.x, Mathf.Clamp(y, minY, maxY), transform.position.z);
	}
}
