/*
 * Drives the pong scene's on-screen text and menu buttons from the shared PongGameState status.
 * Update refreshes scores and names every frame and toggles the pause, game-over and title text by
 * status. OnGUI draws the menu, pause and instructions screens, and its buttons change the status
 * that both methods read. Start hides all static text, so only the title shows until a game
 * begins.
 */
using UnityEngine;

public class PongGUIManager : MonoBehaviour {

	public GUIText gameOverText;
	public GUIText pauseText;

	public GUIText scoreText;
	public GUIText p1ScoreText;
	public GUIText p2ScoreText;
	public GUIText p1NameText;
	public GUIText p2NameText;

	public GUIText winText;
	public GUIText gameOverInstructions;

	public GUIText pongText;

	public GUISkin gSkin;
	public Texture2D background;

	void Start () {
		disableStaticText();
	}
	
	void Update () {
		// Scores and names are rewritten every frame whatever the status, so they stay current
		// even while hidden.
		p1ScoreText.text = string.Format("{0}",PongGameState.p1score);
		p2ScoreText.text = string.Format("{0}",PongGameState.p2score);
		p1NameText.text = string.Format("{0}",PongGameState.p1name);
		p2NameText.text = string.Format("{0}",PongGameState.p2name);

		// Game-over text is turned on only here; GameStart turns it off, and so does the menu
		// branch of OnGUI through disableStaticText.
		if (PongGameState.status == PongGameState.State.Paused)
			GamePause();
		else if (PongGameState.status == PongGameState.State.Playing)
			GameUnpause();
		else if (PongGameState.status == PongGameState.State.Gameover)
			GameOver();
		else if (PongGameState.status == PongGameState.State.Menu)
			pongText.enabled = true;
	}

	static string instText = "Use your paddle to deflect balls and prevent them from entering your goal. " +
		"The first player to score ten times wins.\n\nControls:\nW/S - Move paddle up/down\nSpacebar - Spawn ball\nP - Pause game";

	void OnGUI() {
		if (gSkin != null) GUI.skin = gSkin;
		else Debug.Log("PongMenuGUI: GUI Skin object missing!");

		GUIStyle none = new GUIStyle();
		none.normal.background = null;

		if (PongGameState.status == PongGameState.State.Menu) {
			// Called on every menu frame, so returning from pause or game over hides the scores,
			// names and result text; pongText is left alone, so the title stays.
			disableStaticText();

			none.normal.background = background;
			
			if (GUI.Button(new Rect(Screen.width / 2 - (70), Screen.height / 2 - (40), 140, 70), "Start Game")) {
				// Setting Playing here lets BallManager accept spawns and makes Update hide the
				// pause text.
				PongGameState.status = PongGameState.State.Playing;
				GameStart();
			}
			
			if (GUI.Button(new Rect(Screen.width / 2 - (70), Screen.height / 2 + (40), 140, 70), "Instructions")) {
				PongGameState.status = PongGameState.State.InstructionsMenu;
			}
			
			if (GUI.Button(new Rect(Screen.width / 2 - (70), Screen.height / 2 + (120), 140, 70), "Main Menu")) {
				Application.LoadLevel("MainMenu");
			}
		} else if (PongGameState.status == PongGameState.State.Paused) {
			
			if (GUI.Button(new Rect(Screen.width / 2 - (70), Screen.height / 2 + (40), 140, 70), "Quit")) {
				// Going back to Menu makes BallManager destroy all balls and makes this menu
				// branch hide the game text.
				PongGameState.status = PongGameState.State.Menu;
			}
			
		} else if (PongGameState.status == PongGameState.State.InstructionsMenu) {
			GUIStyle smallFont = new GUIStyle();
			smallFont.alignment = TextAnchor.MiddleCenter;
			smallFont.fontSize = 25;
			smallFont.normal.textColor = Color.white;
			GUI.Label(new Rect(Screen.width / 2 - (50), Screen.height / 2 - (85), 100, 20), "Instructions",smallFont);

			GUI.Label(new Rect(Screen.width / 2 - (200), Screen.height / 2 - 50, 400, 200), instText);

			if (GUI.Button(new Rect(Screen.width / 2 - (70), Screen.height / 2 + (160), 140, 70), "Back")) {
				PongGameState.status = PongGameState.State.Menu;
			}
		}
	}

	private void GameStart(){
		gameOverText.enabled = false;
		winText.enabled = false;
		gameOverInstructions.enabled = false;
		pongText.enabled = false;
		
		
		scoreText.enabled = true;
		p1ScoreText.enabled = true;
		p1NameText.enabled = true;
		p2ScoreText.enabled = true;
		p2NameText.enabled = true;
	}

	private void GameOver(){
		gameOverText.enabled = true;
		winText.enabled = true;
		gameOverInstructions.enabled = true;
		
		// Equal scores at game over, e.g. 3-3, show Tie!
		if (PongGameState.p1score > PongGameState.p2score)
			winText.text = PongGameState.p1name + " wins!";
		else if (PongGameState.p1score < PongGameState.p2score)
			winText.text = PongGameState.p2name + " wins!";
		else winText.text = "Tie!";
	}

	private void GamePause(){
		pauseText.enabled = true;
	}

	private void GameUnpause(){
		pauseText.enabled = false;
	}

	private void GameMenu(){
		pongText.enabled = true;
		disableStaticText();
	}

	/// <summary>
	/// Hides every piece of game text except pongText, which keeps whatever state it was given.
	/// </summary>
	private void disableStaticText(){
		gameOverText.enabled = false;
		pauseText.enabled = false;
		winText.enabled = false;
		scoreText.enabled = false;
		p1ScoreText.enabled = false;
		p1NameText.enabled = false;
		p2ScoreText.enabled = false;
		p2NameText.enabled = false;
		gameOverInstructions.enabled = false;
	}
}
