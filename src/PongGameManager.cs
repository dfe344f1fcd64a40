/*
 * Runs the pong match from the static PongGameState. It freezes time outside the Playing state,
 * handles the pause and serve keys, resets scores in the menu, and ends the game once PongScore
 * sees either score reach winScore.
 */
using UnityEngine;

/*
 * GameManager Script:
 * 
 * Holds common game variables,
 * and checks for victory conditions.
 * 
 * Last Updated: 2014-02-16
 * 
 */

public class PongGameManager : MonoBehaviour {
	
	public BallManager ballmanager;
	public AudioClip gameOverSound;
	public int winScore = 10;
	public string p1name = "Player 1";
	public string p2name = "Player 2";
	
	
	void Start() {
		// Time stays frozen until something sets the status to Playing.
		Time.timeScale = 0;
	}
	
	
	
	void Update () {
		// Copied every frame so that changes made in the inspector reach the shared state.
		PongGameState.p1name = p1name;
		PongGameState.p2name = p2name;
		
		if (PongGameState.status == PongGameState.State.Playing) {
			Time.timeScale = 1;
			if (Input.GetKeyDown(KeyCode.P)) {
				PongGameState.status = PongGameState.State.Paused;
			}
			else if (Input.GetKeyDown(KeyCode.Space)) {
				ballmanager.spawnBall();
			}
		}
		else {
			Time.timeScale = 0;
			if (PongGameState.status == PongGameState.State.Menu) { //Menu
				//reset scores
				PongGameState.p1score = 0;
				PongGameState.p2score = 0;
			}
			else if (PongGameState.status == PongGameState.State.Paused) { //Paused
				if (Input.GetKeyDown(KeyCode.P)) {
					PongGameState.status = PongGameState.State.Playing;
				}
			}
			else if (PongGameState.status == PongGameState.State.Gameover) { //GameOver
				if(Input.GetMouseButtonDown(0)) {
					PongGameState.status = PongGameState.State.Menu;
				}
			}
		}
	}//end update() function
	
	
	public void PongScore() {
		// Called after a point is scored; with winScore 10, the game ends as soon as either score
		// reaches 10.
		if(PongGameState.p1score >= winScore || PongGameState.p2score >= winScore){
			audio.PlayOneShot(gameOverSound);
			PongGameState.status = PongGameState.State.Gameover;
		}
	}
	
	
}//end class
