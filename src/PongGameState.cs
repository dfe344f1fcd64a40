using UnityEngine;



/*
 * GameState script:
 * 
 * Script holds all variables required to keep track of the game's state,
 * including: scores, menu or game, game over, player names, an enumeration
 * of all possible game states, etc.
 * 
 */

public static class PongGameState
{
	
	public enum State
	{
		Playing,
		Gameover,
		Paused,
		Menu,
		InstructionsMenu
	};
	
	/// <summary>
	/// Scores are only reset while the state is Menu, so they carry over through Paused and
	/// Gameover.
	/// </summary>
	public static int p1score, p2score;
	
	/// <summary>
	/// Starts in Menu, so the game manager keeps time frozen until something switches it to
	/// Playing.
	/// </summary>
	public static State status = State.Menu;
	
	public static string p1name = "Player 1";
	public static string p2name = "Player 2";
	public static bool p2isAI = true;
}
