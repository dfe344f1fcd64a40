using UnityEngine;

/*
 * Score Trigger:
 * 
 * Script used to update a score counter when a player concedes a point.
 * Script attaches to an invisible wall just behind each player's paddle
 * so that when any ball hits it, the other player gets a point.
 * 
 * After updating score, the pong ball is destroyed to prevent it from
 * reaching the player (for simplicity) and then lets the game manager
 * know that the score has been updated.
 * 
 * Last updated: 2014-02-26
 */

public class ScoreTrigger : MonoBehaviour {
	
	public enum Players { Player1, Player2 };
	
	/// <summary>
	/// Only children of the assigned ball manager count, so stray physics objects hitting the wall
	/// score nothing.
	/// </summary>
	private void OnCollisionEnter(Collision collision) {
		if (collision.transform.parent == ballmanager.transform) {
			switch(playerGoal) {
			// The goal belongs to playerGoal, so a ball reaching it scores for the opposite
			// player.
			case Players.Player1: PongGameState.p2score++; break;
			case Players.Player2: PongGameState.p1score++; break;
			default: Debug.Log("Score trigger is not programmed to handle this type of player"); break;
			}
			// The ball is destroyed on scoring, so a new one comes only from a Space press or
			// another ball leaving the screen.
			Destroy(collision.gameObject);
			audio.Play();
			// Runs after the increment so the win check sees the new score.
			gamemanager.PongScore();
		}
	}
	
	public Players playerGoal;
	public BallManager ballmanager;
	public PongGameManager gamemanager;
}
