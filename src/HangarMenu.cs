/*
 * Runs the hangar scene's GUI: a pause menu with options and quit confirmations, and otherwise a
 * stage-selection view with left and right camera buttons and a stage or opponent information
 * window. Update changes the shared GameData.GameState status and submenu state when Menu is
 * pressed. OnGUI reads that same state on every GUI pass to pick what to draw, so each button only
 * sets state and the new screen appears on the next pass. Option changes go into the shared state
 * at once, but they reach PlayerPrefs only when Okay is pressed.
 */
using UnityEngine;

public class HangarMenu : MonoBehaviour {

	// Holds our GUI Skin
	public GUISkin gSkin;
	
	/// <summary>
	/// Gets TriggerMove messages from the navigation arrows, so one of its components needs a
	/// TriggerMove method that takes a HangerData.MoveDirection.
	/// </summary>
	public GameObject navCam;
	
	// Holds all our stage/opponent and portrait information
	public string tutorialStageInfo;
	public string fleetStageInfo;
	public string astFieldStageInfo;
	public string graveyardStageInfo;
	public string pilotInfo;
	public string fleetOpponentInfo;
	public string astFieldOpponentInfo;
	public string graveyardOpponentInfo;
	public Texture pilotPortrait;
	public Texture fleetOpponentPortrait;
	public Texture astFieldOpponentPortrait;
	public Texture graveyardOpponentPortrait;
	
	// Popup confirmation dialogue rects
	private Rect stageWindowRect = new Rect(Screen.width / 2f - 200, Screen.height - 220, 400, 200);
	/// <summary>
	/// These rectangles are computed once, when the component is created, and GUI.Window then
	/// replaces them with its return value. Dragged positions therefore persist, but later screen
	/// size changes do not re-center them. windowRect is shared by the abort and quit
	/// confirmations, so a position dragged in one carries over to the other.
	/// </summary>
	private Rect windowRect = new Rect(Screen.width / 2f - 200, Screen.height / 2 - 60, 400, 120);
	private Rect optionsRect = new Rect(Screen.width / 2f - 200, Screen.height / 2 - 245 + 120, 400, 280);
	
	/// <summary>
	/// Menu steps back one level. From the main pause menu it resumes play, from any submenu it
	/// returns to the main pause menu, and from any other status it opens the pause menu.
	/// </summary>
	void Update(){
		if(Input.GetButtonDown("Menu")){
			
			if(GameData.GameState.status == GameData.GameState.State.MENU){
				switch(GameData.GameState.ingameMenuState){
					case GameData.GameState.IngameMenuState.MAIN:
						GameData.GameState.status = GameData.GameState.State.PLAYING;
						break;
					default:
						GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;						
						break;
				}
			} else
				GameData.GameState.status = GameData.GameState.State.MENU;
		}
	}
	
	void OnGUI() {
		if(gSkin != null) {
			GUI.skin = gSkin;
		}
		
		// While a scene loads, only the Loading label is drawn.
		if(Application.isLoadingLevel) {
			GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50, 300, 100), "Loading...", "LoadText");
		} else {
			if(GameData.GameState.status == GameData.GameState.State.MENU) {
				switch(GameData.GameState.ingameMenuState){
					case GameData.GameState.IngameMenuState.MAIN:
						mainMenu();
						break;
					case GameData.GameState.IngameMenuState.OPTIONS:
						// Options, abort and quit all use window ID 0, and this switch only ever
						// draws one of them per pass.
						optionsRect = GUI.Window(0, optionsRect, OptionsWindow, "Options");
						break;
					case GameData.GameState.IngameMenuState.ABORT:
						windowRect = GUI.Window(0, windowRect, ConfirmAbortWindow, "Quit to Main Menu");
						break;
					case GameData.GameState.IngameMenuState.QUIT:
						windowRect = GUI.Window(0, windowRect, ConfirmQuitWindow, "Quit to Desktop");
						break;
				}
			} else if(!Application.isLoadingLevel && !HangerData.LevelState.inStageTransition) {
				doNavMenu();
			}			
		}
	}
	
	void mainMenu(){
		
		if(GUI.Button(new Rect(Screen.width / 2f - 100, Screen.height / 2f - 140, 200, 40), "Resume")) {
			GameData.GameState.status = GameData.GameState.State.PLAYING;
		}
		
		if(GUI.Button(new Rect(Screen.width / 2f - 100, Screen.height / 2f - 60, 200, 40), "Options")) {
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.OPTIONS;
		}
		
		// Menu Button
		if(GUI.Button(new Rect(Screen.width / 2f - 100, Screen.height / 2f - 10, 200, 40), "Main Menu")) {
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.ABORT;
		}
		
		// Some platforms have the "Quit" option hidden
		if((Application.platform != RuntimePlatform.OSXWebPlayer) && (Application.platform != RuntimePlatform.WindowsWebPlayer)) {
			if(GUI.Button(new Rect(Screen.width/2f - 100, Screen.height/2f + 70, 200, 40), "Quit to Desktop")) {
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.QUIT;
			}
		}
	}
	
	/// <summary>
	/// Each click moves text speed Normal to Fast, Fast to Instant and Instant to Normal. Any value
	/// other than Fast or Instant shows as Normal and advances to Fast.
	/// </summary>
	void OptionsWindow(int windowID) {
		
		string textSpeedText;
		GameData.GameState.TextSpeedOptions nextSpeed;
		
		switch(GameData.GameState.textSpeed){
			case GameData.GameState.TextSpeedOptions.FAST:
				textSpeedText = "Fast";
				nextSpeed = GameData.GameState.TextSpeedOptions.INSTANT;
				break;
			case GameData.GameState.TextSpeedOptions.INSTANT:
				textSpeedText = "Instant";
				nextSpeed = GameData.GameState.TextSpeedOptions.NORMAL;
				break;
			default:
				textSpeedText = "Normal";
				nextSpeed = GameData.GameState.TextSpeedOptions.FAST;
				break;				
		}
		
		//make background sounds slider
		GUI.Label(new Rect(40, 30, 200, 40), "Music Volume:");
		// The slider writes into GameState on every pass, so a volume change applies at once and
		// is clamped to 0 to 1. Right-hand controls sit at optionsRect.width minus an offset, so
		// they follow the window width.
		GameData.GameState.bgMusicVolume = GUI.HorizontalSlider(new Rect(optionsRect.width - 110, 40, 100, 20), GameData.GameState.bgMusicVolume, 0f, 1.0f);
		
		//make fx sounds slider
		GUI.Label(new Rect(40, 60, 200, 40), "Effects Volume:");
		GameData.GameState.fxVolume = GUI.HorizontalSlider(new Rect(optionsRect.width - 110, 70, 100, 20), GameData.GameState.fxVolume, 0f, 1.0f);		
		
		//make speed text options box
		GUI.Label(new Rect(40, 110, 200, 40), "Text speed:");
		if(GUI.Button(new Rect(optionsRect.width - 110, 110, 100, 40), textSpeedText, "altButton"))
			GameData.GameState.textSpeed = nextSpeed;
		
		//make tips option
		GUI.Label(new Rect(40, 160, 200, 40), "Show tips:");
		GameData.GameState.showTips = GUI.Toggle(new Rect(optionsRect.width - 30, 160, 20, 20), GameData.GameState.showTips, "");
		
		//make conf. popups
		GUI.Label(new Rect(40, 190, 200, 40), "Show confirmation popups:");
		GameData.GameState.showConfirmationPopups = GUI.Toggle(new Rect(optionsRect.width - 30, 190, 20, 20), GameData.GameState.showConfirmationPopups, "");

		// Okay saves and then returns to the main pause menu. Leaving with the Menu button (see
		// Update) returns without saving.
		if(GUI.Button(new Rect(optionsRect.width - 90, optionsRect.height - 40, 80, 40), "Okay", "altButton")) { 
			savePrefs();
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;			
		}
	}
	
	void ConfirmAbortWindow(int windowID) {
		
		// With confirmation popups off, the else branch aborts on the first pass this window is
		// drawn, and no buttons are shown.
		if(GameData.GameState.showConfirmationPopups) {
			GUI.Label(new Rect(40, 30, windowRect.width - 50, windowRect.height - 60), "Quit to the main menu?");
			if(GUI.Button(new Rect(40, windowRect.height - 40, 60, 30), "No", "altButton")) {
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
			}
			if(GUI.Button(new Rect(windowRect.width - 80, windowRect.height - 40, 60, 30), "Yes", "altButton")) {
				// Resetting the submenu to MAIN and status to PLAYING before scene 0 starts
				// loading keeps the shared state from reaching the loaded scene with a menu open.
				// OnGUI shows the Loading label while the load runs.
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
				GameData.GameState.status = GameData.GameState.State.PLAYING;
				Application.LoadLevelAsync(0);
			}
		} else {
			GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
			GameData.GameState.status = GameData.GameState.State.PLAYING;
			Application.LoadLevelAsync(0);
		}
		
		// Only the top 20-pixel strip drags the window; the 10000 width covers any window width.
		GUI.DragWindow(new Rect(0, 0, 10000, 20));
	}
	
	void ConfirmQuitWindow(int windowID) {
		// As in the abort window, turning confirmation popups off quits on the first pass this
		// window is drawn.
		if(GameData.GameState.showConfirmationPopups) {
			GUI.Label(new Rect(40, 30, windowRect.width - 50, windowRect.height - 60), "Quit to desktop?");
			if(GUI.Button(new Rect(40, windowRect.height - 40, 50, 20), "No", "altButton")) {
				GameData.GameState.ingameMenuState = GameData.GameState.IngameMenuState.MAIN;
			}
			if(GUI.Button(new Rect(windowRect.width - 80, windowRect.height - 40, 60, 30), "Yes", "altButton")) {
				Application.Quit();
			}
		} else {
			Application.Quit();
		}
		
		GUI.DragWindow(new Rect(0, 0, 10000, 20));
	}
	
	void savePrefs() {
		// Text speed is stored as 1 for Normal or any unlisted value, 2 for Fast and 3 for
		// Instant. Booleans are stored as 1 or 0, and volumes as floats.
		int textSpeed = 1;
		
		switch(GameData.GameState.textSpeed){
			case GameData.GameState.TextSpeedOptions.FAST:
				textSpeed = 2;
				break;
			case GameData.GameState.TextSpeedOptions.INSTANT:
				textSpeed = 3;
				break;
		}
		
		PlayerPrefs.SetInt("textSpeed", textSpeed);
		PlayerPrefs.SetInt("showTips", GameData.GameState.showTips ? 1 : 0);
		PlayerPrefs.SetInt("showConfirmationPopups", GameData.GameState.showConfirmationPopups ? 1 : 0);
		
		PlayerPrefs.SetFloat("bgMusicVolume", GameData.GameState.bgMusicVolume);
		PlayerPrefs.SetFloat("fxVolume", GameData.GameState.fxVolume);
	}
	
	// Draws the left/right navigation buttons for choosing the starting stage
	void doNavMenu() {
		// SendMessage by default logs an error if no component on navCam has a TriggerMove method.
		if(GUI.Button(new Rect(20, Screen.height-150, 180.0f, 100), "", "HangarNavButtonLeft")) {
			navCam.SendMessage("TriggerMove", HangerData.MoveDirection.LEFT);
		}
		if(GUI.Button(new Rect(Screen.width - 200, Screen.height-150, 180.0f, 100), "", "HangarNavButtonRight")) {
			navCam.SendMessage("TriggerMove", HangerData.MoveDirection.RIGHT);
		}
		
		string currentStage;
		string opponentString = "Opponent Information";
		Texture currentPortrait;
		float pHeight; float pWidth;
		
		switch(HangerData.LevelState.currentStage) {
			case HangerData.LevelState.Stages.TUTORIAL:
				currentStage = "Tutorial";
				// The tutorial stage shows its pilot rather than an opponent, so the window title
				// is changed to match.
				opponentString = "Pilot Information";
				currentPortrait = pilotPortrait;
				pWidth = 200;
				pHeight = 200;
				break;
			case HangerData.LevelState.Stages.GRAVEYARD:
				currentStage = "Graveyard";
				currentPortrait = graveyardOpponentPortrait;
				pWidth = 200;
				pHeight = currentPortrait.height / currentPortrait.width * 250;
				break;
			case HangerData.LevelState.Stages.FLEET:
				currentStage = "Fleet";
				currentPortrait = fleetOpponentPortrait;
				pHeight = 200;
				pWidth = 200;
				break;
			default:
				currentStage = "Asteroid Field";
				currentPortrait = astFieldOpponentPortrait;
				pWidth = 200;
				pHeight = 300;
				break;
		}
		
		GUI.Label(new Rect(Screen.width/2f - 200, 20, 400, 40), currentStage, "LoadText");
		
		// Both info windows use ID 1, apart from the pause windows' ID 0, and share
		// stageWindowRect, so swapping between them keeps the dragged position. An infoDisplay
		// value other than these two draws no window.
		switch(HangerData.LevelState.infoDisplay) {
			case HangerData.LevelState.InfoType.STAGE:
				stageWindowRect = GUI.Window(1, stageWindowRect, stageInfoWindow, "Stage Information");
				break;
			case HangerData.LevelState.InfoType.OPPONENT:
				stageWindowRect = GUI.Window(1, stageWindowRect, opponentInfoWindow, opponentString);
				break;
		}
	}
	
	void stageInfoWindow(int windowID) {
		string info;
		float record;
		string recordS;
		
		// stupid grammar
		string other_opponent_button_label = "View Opponent Info";
		switch(HangerData.LevelState.currentStage) {
			case HangerData.LevelState.Stages.TUTORIAL:
				info = tutorialStageInfo;
				record = GameData.GameState.bestTutorialTime;
				other_opponent_button_label = "View Pilot Info";
			break;
		case HangerData.LevelState.Stages.GRAVEYARD:
				info = graveyardStageInfo;
				record = GameData.GameState.bestGraveyardTime;
			break;
		case HangerData.LevelState.Stages.FLEET:
				info = fleetStageInfo;
				record = GameData.GameState.bestFleetTime;
			break;
		default:
				info = astFieldStageInfo;
				record = GameData.GameState.bestAstFieldTime;
			break;
		}
		
		// A stored time of exactly 0 is shown as dashes instead of 0:00.
		if(record == 0) {
			recordS = "----";
		} else {
			// Minutes wrap at 60 and seconds are zero-padded. For example, 125.7 gives
			// floor(2.095) % 60 = 2 and 125 % 60 = 5, shown as 2:05.
			recordS = string.Format("{0:0}:{1:00}", Mathf.Floor(record / 60) % 60, Mathf.Floor(record) % 60);
		}
		
		// Setting infoDisplay makes the next pass draw opponentInfoWindow in the same rectangle.
		if(GUI.Button(new Rect(40, stageWindowRect.height - 30, 150.0f, 20), other_opponent_button_label, "StageButton")) {
			HangerData.LevelState.infoDisplay = HangerData.LevelState.InfoType.OPPONENT;
		}
				
		GUI.Label(new Rect(40, 30, 200, 30), "Best clear time:");
		GUI.Label(new Rect(stageWindowRect.width - 110, 30, 100, 30), recordS, "StageTime");
		GUI.Label(new Rect(40, 60, 200, 30), "Background Information");
		GUI.TextArea(new Rect(40, 90, stageWindowRect.width - 50, 70), info);
	}
	
	void opponentInfoWindow(int windowID) {
		
		string opponentName;
		string opponentInfo;
		
		switch(HangerData.LevelState.currentStage) {
			case HangerData.LevelState.Stages.TUTORIAL:
				opponentName = "Commander Hawk";
				opponentInfo = pilotInfo;
			break;
		case HangerData.LevelState.Stages.GRAVEYARD:
				opponentName = "Nova Jackal";
				opponentInfo = graveyardOpponentInfo;
			break;
		case HangerData.LevelState.Stages.FLEET:
				opponentName = "Admiral Bontapik";
				opponentInfo = fleetOpponentInfo;	
			break;
		default:
				opponentName = "Chef Meister";
				opponentInfo = astFieldOpponentInfo;
			break;
		}
		
		// Setting infoDisplay back to STAGE makes the next pass draw stageInfoWindow in the same
		// rectangle.
		if(GUI.Button(new Rect(40, stageWindowRect.height - 30, 150.0f, 20), "View Stage Info", "StageButton")) {
			HangerData.LevelState.infoDisplay = HangerData.LevelState.InfoType.STAGE;
		}
				
		GUI.Label(new Rect(40, 30, 200, 30), "Pilot Name:");
		GUI.Label(new Rect(stageWindowRect.width - 110, 30, 100, 30), opponentName, "StageTime");
		GUI.Label(new Rect(40, 60, 200, 30), "Character Bio");
		GUI.TextArea(new Rect(40, 90, stageWindowRect.width - 50, 70), opponentInfo);
	}
}
