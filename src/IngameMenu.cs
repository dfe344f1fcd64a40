using UnityEngine;

//An ingame pause menu that lets users resume, restart, check options, change scenes, and quit ('quit' is hidden on some platforms)
//Also used to display a winning or losing message ath the player beats or dies on a level
public class IngameMenu : MonoBehaviour {

	public GUISkin gSkin;
	public AudioClip loseMusic; //Played when the player loses
	public AudioClip winMusic; //Played when the player wins
	public Material normalGlassMat; //Material used for 3d glass in the HUD when the game is playing
	public Material darkerGlassMat; //Material used for 3d glass in the HUD when the game is not playing
	public GameObject[] glassObjects; //3d glass object that is displayed in the HUD
	
	/// <summary>
	/// Field initializers read Screen size once when the component is created, so the windows stay
	/// centred on the resolution at that moment; a window 400 wide sits at x = width/2 - 200.
	/// </summary>
	private Rect windowRect = new Rect((Screen.width/2f)-200, (Screen.height/2)-60, 400, 120);
	private Rect optionsRect = new Rect((Screen.width/2f)-200, (Screen.height/2)-125, 400, 280);
	/// <summary>
	/// Stays true for the rest of this component's life, so after a win or lose no further clip is
	/// chosen until the scene reloads and a new instance is made.
	/// </summary>
	private bool playingWinLoseMusic = false; //Used to ensure that the win and lose music only plays once
	
	//Update is called once per frame
	void Update () {
		
		//If the menu button is pressed check to see if the game is paused; if it's not bring up the pause menu
		if (Input.GetButtonDown("Menu")) {
			// A menu press while paused either closes the pause menu from its main page or steps
			// back from a sub-window to the main page, never closing both at once.
			if (GameData.GameState.status == GameData.GameState.State.MENU) {
				if (GameData.GameState.ingameMenuState == GameData.GameState.IngameMenuState.MAIN) {
					GameData.GameState.status = GameData.GameState.State.PLAYING;
				} else {
					GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
				}
				
			} else if ((GameData.GameState.status != GameData.GameState.State.WIN) && (GameData.GameState.status != GameData.GameState.State.LOSE) && (GameData.GameState.status != GameData.GameState.State.GAMEOVER)) {
				GameData.GameState.status = GameData.GameState.State.MENU;
			}
		}
		
		//Check to see if win or lose music has already played; if it hasn't play the relavent audio clip
		if (!this.playingWinLoseMusic) {
			switch (GameData.GameState.status) {
				// GAMEOVER only stops the music and leaves the flag false, so this branch runs
				// again every frame while that state holds.
				case GameData.GameState.State.GAMEOVER:
					Camera.main.audio.Stop();
					break;
				case GameData.GameState.State.LOSE:
					// Loop is turned off so the lose clip plays once instead of repeating over the
					// message.
					Camera.main.audio.loop = false;
					Camera.main.audio.clip = this.loseMusic;
					Camera.main.audio.Play();
					this.playingWinLoseMusic = true;
					break;
				case GameData.GameState.State.WIN:
					Camera.main.audio.Stop();
					Camera.main.audio.loop = false;
					Camera.main.audio.clip = this.winMusic;
					Camera.main.audio.Play();
					this.playingWinLoseMusic = true;
					break;
			}
		}
		
		//Set the material on the 3d glass objects to the appropriate state
		if (GameData.GameState.status == GameData.GameState.State.PLAYING) {
			foreach (GameObject glass in this.glassObjects) {
				if (glass != null) {
					glass.renderer.material = this.normalGlassMat;
				}
			}
		} else {
			foreach (GameObject glass in this.glassObjects) {
				if (glass != null) {
					glass.renderer.material = this.darkerGlassMat;
				}
			}
		}
	}
	
	//OnGUI contains the GUI code that draws the buttons and boxes on the screen
	void OnGUI() {
		
		if (gSkin != null) {
			GUI.skin = gSkin;
		} else {
			
		}
		
		//First show the loading... label when the screen is loading
		if (Application.isLoadingLevel) {
			GUI.Label(new Rect((Screen.width/2)-150, (Screen.height/2)-50, 300, 100), "Loading...", "LoadText");
			return;
		} 
		
		//Display a winning or losing message if the game is over
		if (GameData.GameState.status == GameData.GameState.State.WIN) {
			GUI.Label(new Rect((Screen.width/2)-150, (Screen.height/2)-200, 300, 100), "You Win!", "LoadText");
		} else if (GameData.GameState.status == GameData.GameState.State.LOSE) {
			GUI.Label(new Rect((Screen.width/2)-150, (Screen.height/2)-200, 300, 100), "You Lose!", "LoadText");
		}
		
		// WIN and LOSE also show the menu; mainMenu hides Resume in those states so the only ways
		// on are restart, options, exit or quit.
		if ((GameData.GameState.status == GameData.GameState.State.MENU) || (GameData.GameState.status == GameData.GameState.State.WIN) || (GameData.GameState.status == GameData.GameState.State.LOSE)) {
			switch (GameData.GameState.ingameMenuState) {
				case GameData.GameState.IngameMenuState.MAIN:
					this.mainMenu();
					break;
				case GameData.GameState.IngameMenuState.OPTIONS:
					// All windows share ID 0 because only one is shown at a time. The returned
					// rect is kept so a dragged window stays where it was left.
					this.optionsRect = GUI.Window(0, this.optionsRect, this.OptionsWindow, "Options");
					break;
				case GameData.GameState.IngameMenuState.RESTART:
					// Restart, exit and quit share windowRect, so dragging one of them moves the
					// others too.
					this.windowRect = GUI.Window(0, this.windowRect, this.ConfirmRestartWindow, "Restart Level");
					break;
				case GameData.GameState.IngameMenuState.ABORT:
					this.windowRect = GUI.Window(0, this.windowRect, this.ConfirmAbortWindow, "Quit Level");
					break;
				case GameData.GameState.IngameMenuState.QUIT:
					this.windowRect = GUI.Window(0, this.windowRect, this.ConfirmQuitWindow, "Quit to Desktop");
					break;
			}
		}
	}
	
	//Main menu contains the groups of buttons for resuming, restarting, quitting the level and options screens
	private void mainMenu() {
		if ((GameData.GameState.status != GameData.GameState.State.WIN) && (GameData.GameState.status != GameData.GameState.State.LOSE)) {
			if (GUI.Button(new Rect((Screen.width/2f)-100, (Screen.height/2f)-140, 200, 40), "Resume")) {
				GameData.GameState.status = GameData.GameState.State.PLAYING;
			}
		}
        if (GUI.Button(new Rect((Screen.width/2f)-100, (Screen.height/2f)-60, 200, 40), "Restart Level")) {
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.RESTART;
		}
		if (GUI.Button(new Rect((Screen.width/2f)-100, (Screen.height/2f)-10, 200, 40), "Options")) {
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.OPTIONS;
		}
		if (GUI.Button(new Rect((Screen.width/2f)-100, (Screen.height/2f)+40, 200, 40), "Exit Level")) {
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.ABORT;
		}
		//The quit button is hidden on these platforms
		bool hideQuit = Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
		if (!hideQuit) {
			if (GUI.Button(new Rect((Screen.width/2f)-100, (Screen.height/2f)+120, 200, 40), "Quit to Desktop")) {
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.QUIT;
			}
		}
	}
	
	//Displays the options window where users can adjust music and effects audio volumes, set text speed, toggle tips, and turn off confirmation windows
	private void OptionsWindow(int windowID) {
		string text = "";
		GameData.GameState.TextSpeedOptions speed;
		//Determine what the next text speed will be in sequence when the speed button is pressed
		switch (GameData.GameState.textSpeed) {
			case GameData.GameState.TextSpeedOptions.FAST:
				text = "Fast";
				speed = GameData.GameState.TextSpeedOptions.INSTANT;
				break;
			case GameData.GameState.TextSpeedOptions.INSTANT:
				text = "Instant";
				speed = GameData.GameState.TextSpeedOptions.NORMAL;
				break;
			default:
				text = "Normal";
				speed = GameData.GameState.TextSpeedOptions.FAST;
				break;
		}
		
		GUI.Label(new Rect(40, 30, 200, 40), "Music Volume:");
		GameData.GameState.bgMusicVolume = GUI.HorizontalSlider(new Rect(this.optionsRect.width-110, 40, 100, 20), GameData.GameState.bgMusicVolume, 0.0f, 1.0f);
		
		GUI.Label(new Rect(40, 60, 200, 40), "Effects Volume:");
		GameData.GameState.fxVolume = GUI.HorizontalSlider(new Rect(this.optionsRect.width-110, 70, 100, 20), GameData.GameState.fxVolume, 0.0f, 1.0f);
		
		GUI.Label(new Rect(40, 110, 200, 40), "Text speed:");
		// Only the clicked frame writes the new speed; the label catches up on the next OnGUI
		// pass.
		if (GUI.Button(new Rect(this.optionsRect.width-110, 110, 100, 40), text, "altButton")) { //Change text speed to the next available setting in sequence
			GameData.GameState.textSpeed = speed;
		}
		
		GUI.Label(new Rect(40, 160, 200, 40), "Show tips:");
		GameData.GameState.showTips = GUI.Toggle(new Rect(this.optionsRect.width-30, 160, 20, 20), GameData.GameState.showTips, string.Empty);
		
		GUI.Label(new Rect(40, 190, 200, 40), "Show confirmation popups:");
		GameData.GameState.showConfirmationPopups = GUI.Toggle(new Rect(this.optionsRect.width-30, 190, 20, 20), GameData.GameState.showConfirmationPopups, string.Empty);
		
		if (GUI.Button(new Rect(this.optionsRect.width-90, this.optionsRect.height-40, 80, 40), "Okay", "altButton")) {
			// SendMessage requires some component on this GameObject to have a Save method, or
			// Unity logs an error.
			this.gameObject.SendMessage("Save");
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
		}
	}
	
	//ConfirmRestartWindow is a sub-menu that asks the users if they're sure that they want to restart the level
	//If confirmation window popups are turned off the restart process begins automatically
	private void ConfirmRestartWindow(int windowID) {
		// With popups off, opening this window restarts at once on the first OnGUI call.
		if (GameData.GameState.showConfirmationPopups) {
			GUI.Label(new Rect(40, 30, this.windowRect.width-50, this.windowRect.height-60), "Are you sure you want to restart the level?");
			if (GUI.Button(new Rect(40, this.windowRect.height-40, 60, 30), "No", "altButton")) {
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
			}
			if (GUI.Button(new Rect(this.windowRect.width-80, this.windowRect.height-40, 60, 30), "Yes", "altButton")) {
				// Status goes back to PLAYING and the menu back to MAIN before the reload, because
				// GameData.GameState is static and keeps its values across the scene change.
				GameData.GameState.status = GameData.GameState.State.PLAYING;
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
				// The scene is reloaded by name, so two scenes sharing one name would both load as
				// the first.
				Application.LoadLevelAsync(Application.loadedLevelName);
			}
		} else {
			GameData.GameState.status = GameData.GameState.State.PLAYING;
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
			Application.LoadLevelAsync(Application.loadedLevelName);
		}
		GUI.DragWindow(new Rect(0,0,10000,20));
	}
	
	//ConfirmAbortWindow is a sub-menu that asks the users if they're sure that they want to quit the level and return to the Hangar scene
	//If confirmation window popups are turned off the quit process begins automatically
	private void ConfirmAbortWindow(int windowID) {
		if (GameData.GameState.showConfirmationPopups) {
			GUI.Label(new Rect(40, 30, this.windowRect.width-50, this.windowRect.height-60), "Exit the level and return to the Hangar?");
			if (GUI.Button(new Rect(40, this.windowRect.height-40, 60, 30), "No", "altButton")) {
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
			}
			if (GUI.Button(new Rect(this.windowRect.width-80, this.windowRect.height-40, 60, 30), "Yes", "altButton")) {
				GameData.GameState.status = GameData.GameState.State.PLAYING;
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
				// The scene name loaded here is spelled "Hanger", which must match the name in the
				// build settings.
				Application.LoadLevelAsync("Hanger");
			}
		} else {
			GameData.GameState.status = GameData.GameState.State.PLAYING;
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
			Application.LoadLevelAsync("Hanger");
		}
		GUI.DragWindow(new Rect(0,0,10000,20));
	}
	
	//ConfirmQuitWindow is a sub-menu that asks the users if they're sure that they want to quit the application.
	//If confirmation window popups are turned off the application quits automatically
	private void ConfirmQuitWindow(int windowID) {
		if (GameData.GameState.showConfirmationPopups) {
			GUI.Label(new Rect(40, 30, this.windowRect.width-50, this.windowRect.height-60), "Quit to desktop?");
			if (GUI.Button(new Rect(40, this.windowRect.height-40, 50, 20), "No", "altButton")) {
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
			}
			if (GUI.Button(new Rect(this.windowRect.width-80, this.windowRect.height-40, 60, 30), "Yes", "altButton")) {
				// Application.Quit does nothing in the editor or in web players, so the window
				// stays open there.
				Application.Quit();
			}
		} else {
			Application.Quit();
		}
		GUI.DragWindow(new Rect(0,0,10000,20));
	}
	
	//SavePrefs saves user options such as audio volume and textSpeed to player prefs.
	private void savePrefs() {
		// Stored as 1, 2 or 3 for Normal, Fast and Instant; anything not listed is saved as 1.
		int textSpeed = 1; //default NORMAL
		switch (GameData.GameState.textSpeed) {
			case GameData.GameState.TextSpeedOptions.FAST:
				textSpeed = 2;
				break;
			case GameData.GameState.TextSpeedOptions.INSTANT:
				textSpeed = 3;
				break;
		}

		PlayerPrefs.SetInt("textSpeed", textSpeed);
        // PlayerPrefs has no bool type, so the toggles are stored as 1 for true and 0 for false.
        PlayerPrefs.SetInt("showTips", GameData.GameState.showTips ? 1 : 0);
		PlayerPrefs.SetInt("showConfirmationPopups", GameData.GameState.showConfirmationPopups ? 1 : 0);
		PlayerPrefs.SetFloat("bgMusicVolume", GameData.GameState.bgMusicVolume);
		PlayerPrefs.SetFloat("fxVolume", GameData.GameState.fxVolume);
	}
}
