using UnityEngine;

//MainMenuGUI displays a Main Menu were users can start a new game, load a different scene, or quit the game
public class MainMenuGUI : MonoBehaviour {

	public GUISkin gSkin;
	public Texture2D backdrop;
	private bool isLoading = false;
	
	//OnGUI contains the GUI code that draws the buttons and boxes on the screen
	void OnGUI() {
		//Set the GUI skin if on is set in the inspector
		if (gSkin != null) {
			GUI.skin = gSkin;
		} else {
			// This logs once per OnGUI call, so it can log several times each frame while the skin
			// is missing.
			Debug.Log ("MainMenuGUI: GUI Skin object missing!");
		}
		
		//Set the backdrop to the background image that's set in the editor
		GUIStyle backdropStyle = new GUIStyle();
		backdropStyle.normal.background = backdrop;
		// The backdrop is twice as wide as the screen is tall, and its x offset keeps it biased to
		// the right. At 1600x900 it is 1800 wide at x = (1600-1800)*0.75 = -150.
		GUI.Label(new Rect((Screen.width-(Screen.height*2))*0.75f, 0, Screen.height*2, Screen.height), string.Empty, backdropStyle); //Keep the background image at a 2:1 ratio
		
		//Display the title of the game
		GUI.Label (new Rect((Screen.width/2)-197, 50, 400, 100), "Space Race", "mainMenuTitle");
		
		//Begin display buttons for menu options
		if (!this.isLoading) {
			//New Game button starts a new game and is always active!
			
			if (GUI.Button (new Rect((Screen.width/2)-130, Screen.height-320, 260, 50), "New Game")) {
				// The flag is set before loading so the buttons disappear and cannot start a
				// second load while Loading... is shown.
				this.isLoading = true;
				Application.LoadLevel("TestScene");
			}
			// Load Game and Options react to a click but do nothing.
			if (GUI.Button (new Rect((Screen.width/2)-130, Screen.height-260, 260, 50), "Load Game")) {
			}
			if (GUI.Button (new Rect((Screen.width/2)-130, Screen.height-200, 260, 50), "Options")) {
			}
			if (GUI.Button (new Rect((Screen.width/2)-130, Screen.height-140, 260, 50), "Pong")) {
				this.isLoading = true;
				Application.LoadLevel("Pong");
			}
			//The quit button is hidden on these platforms
			bool hideQuit = Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
			if (!hideQuit) {
				if (GUI.Button (new Rect((Screen.width/2)-130, Screen.height-80, 260, 50), "Quit")) {
					Application.Quit();
				}
			}
		}
		
		//Show the Loading... label when the scene is being switched over
		if (this.isLoading) {
			GUI.Label (new Rect((Screen.width/2)-170, (Screen.height/2)-60, 400, 70), "Loading...", "mainMenuTitle");
		}
	}
	
}
