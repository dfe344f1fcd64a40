/*
 * Runs the main menu as a state machine over GameState.mainMenuState: each OnGUI pass draws only
 * the screen for the current state, and buttons switch the state for the next pass. Player data
 * lives in PlayerPrefs; doLoad copies saved progress and settings into GameState, NewProfileWindow
 * wipes them for a fresh profile, and savePrefs writes settings only. Both load and create end by
 * setting status to PLAYING and loading the Hanger scene asynchronously, and OnGUI shows only a
 * loading label while that happens. Update keeps the music volume in step with GameState and
 * handles the desktop Menu button.
 */
using UnityEngine;
using GameData;


public class MenuScript : MonoBehaviour {
    // Colors and skins
    public GUISkin gSkin;
    public GUIStyle Label;
    public GUIStyle Button;
    public GUIStyle Text;

    /// <summary>
    /// Centered using the screen size at the moment the component is created; GUI.Window returns
    /// the dragged position each pass and it is stored back, so a window stays where the user moved
    /// it. The new-profile and confirm windows share windowRect.
    /// </summary>
    private Rect windowRect = new Rect(Screen.width / 2.0f - 200, Screen.height / 2 - 60, 400, 120);
    private Rect optionsRect = new Rect(Screen.width / 2.0f - 200, Screen.height / 2 - 125, 400, 280);
    /// <summary>
    /// Default text for the profile name field; because OnGUI redraws every pass, the user's edits
    /// are held here between frames.
    /// </summary>
    private string profileName = "Rookie";


    // Use this for initiazaation
    void Start() {
        // Only the music volume is restored at start-up, so the menu music plays at the saved
        // level before any profile is loaded.
        if (PlayerPrefs.HasKey("bgMusicVolume"))
            GameState.bgMusicVolume = PlayerPrefs.GetFloat("bgMusicVolume");

    }

    // Update is called once per frame
    void Update() {
        // Applied every frame, so moving the options slider changes the menu music at once.
        audio.volume = GameState.bgMusicVolume;

        // desktop menu button
        if (Input.GetButtonDown("Menu")) {
            // Menu pressed in the profile window goes back to the story screen; from any other
            // state it goes to the main screen.
            switch (GameState.mainMenuState) {
                case GameState.MainMenuState.NEWGAME:
                    GameState.mainMenuState = GameState.MainMenuState.STORY;
                    break;
                default:
                    GameState.mainMenuState = GameState.MainMenuState.MAIN;
                    break;
            }
        }
    }

    void OnGUI() {
        if (gSkin != null) GUI.skin = gSkin;

        // While the Hanger scene loads, this label replaces every menu, so no button can change
        // the state mid-load.
        if (Application.isLoadingLevel) {
            GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50, 300, 100),
                      "Loading...", Label);
            return;
        }

        switch (GameState.mainMenuState) {
            case GameState.MainMenuState.MAIN:
                doMainMenu();
                break;
            case GameState.MainMenuState.CONTROLS:
                doControlsMenu();
                break;
            case GameState.MainMenuState.OPTIONS:
                // Window ID 0 is used by the options, new-profile and confirm windows; only one is
                // drawn per pass because the states exclude each other.
                optionsRect = GUI.Window(0, optionsRect, OptionsWindow, "Options");
                break;
            case GameState.MainMenuState.CREDITS:
                doCreditsMenu();
                break;
            case GameState.MainMenuState.STORY:
                doStoryMenu();
                break;
            case GameState.MainMenuState.LOAD:
                doLoad();
                break;
            case GameState.MainMenuState.NEWGAME:
                windowRect = GUI.Window(0, windowRect, NewProfileWindow, "Create New Profile");
                break;
            case GameState.MainMenuState.CONFIRMNEW:
                windowRect = GUI.Window(0, windowRect, ConfirmNewWindow, "Confirm New Game");
                break;
        }

    }


    void doMainMenu() {
        // draw title
        GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 150, 300, 100), "Space Race", Label);

        // continue
        if (PlayerPrefs.HasKey("profileName") && GUI.Button(
            new Rect(Screen.width / 2 - 45, Screen.height / 2 - 25, 90, 30), "Continue", Button)) {
            // The loading itself happens in doLoad on the next OnGUI pass, since the LOAD state
            // only dispatches there; Continue is drawn only when a profile key exists.
            GameState.mainMenuState = GameState.MainMenuState.LOAD;
            Debug.Log("Load Game");
        }

        // new game
        if (GUI.Button(new Rect(Screen.width / 2 - 45, Screen.height / 2 + 35, 90, 30), "New Game", Button)) {
            Debug.Log("New Game");
            // With an existing profile the user must confirm overwriting first; otherwise the
            // story screen comes next, then the profile window.
            if (PlayerPrefs.HasKey("profileName"))
                GameState.mainMenuState = GameState.MainMenuState.CONFIRMNEW;
            else
                GameState.mainMenuState = GameState.MainMenuState.STORY;
        }
        // options
        if (GUI.Button(new Rect(Screen.width / 2 - 45, Screen.height / 2 + 70, 90, 30), "Options", Button)) {
            GameState.mainMenuState = GameState.MainMenuState.OPTIONS;
            Debug.Log("Options");

        }
        // controls
        if (GUI.Button(new Rect(Screen.width / 2 - 45, Screen.height / 2 + 105, 90, 30), "Controls", Button)) {
            GameState.mainMenuState = GameState.MainMenuState.CONTROLS;
            Debug.Log("Controls");
        }
        // credits
        if (GUI.Button(new Rect(Screen.width / 2 - 45, Screen.height / 2 + 140, 90, 30), "Credits", Button)) {
            GameState.mainMenuState = GameState.MainMenuState.CREDITS;
            Debug.Log("Credits");
        }
        // exit
        if (GUI.Button(new Rect(Screen.width / 2 - 45, Screen.height / 2 + 175, 90, 30), "Quit", Button)) {
            Debug.Log("GET THE FUCK OUT!!!");
            Application.Quit();
        }

    }




    void doControlsMenu() {
        // Integer division happens before the value is widened, e.g. a width of 1000 gives 166,
        // not 166.67; rows are a tenth of the height apart.
        float dX = Screen.width / 6;
        float dY = Screen.height / 10;
        GUI.Label(new Rect(dX, dY * 1, 300, 100), "Mouse - Look/Steer", Text);
        GUI.Label(new Rect(dX, dY * 2, 300, 100), "Right Click - Fire Weapon", Text);
        GUI.Label(new Rect(dX, dY * 3, 300, 100), "W/S - Forward/Back", Text);
        GUI.Label(new Rect(dX, dY * 4, 300, 100), "A/D - Left/Right Strafe", Text);
        GUI.Label(new Rect(dX, dY * 5, 300, 100), "Q/E - Banking", Text);
        GUI.Label(new Rect(dX, dY * 6, 300, 100), "SHIFT - Accelerate (on hold)/Decelerate (on release)", Text);
        GUI.Label(new Rect(dX, dY * 7, 300, 100), "CTRL - Reverse (on hold)", Text);
        GUI.Label(new Rect(dX, dY * 8, 300, 100), "SPACE - Brake", Text);

        if (GUI.Button(new Rect(Screen.width / 6 * 5, dY * 8.5f, 90, 30), "Back", Button)) {
            GameState.mainMenuState = GameState.MainMenuState.MAIN;
        }
    }


    void doCreditsMenu() {
        float dX = Screen.width / 6;
        // Rows here are an eighth of the height apart, but the Back button is placed using tenths
        // like the other screens.
        float dY = Screen.height / 8;
        // draw text

        GUI.Label(new Rect(dX, dY * 1, 300, 100), "Art: Alex & Sam", Text);
        GUI.Label(new Rect(dX, dY * 2, 300, 100), "Story: Alex", Text);
        GUI.Label(new Rect(dX, dY * 3, 300, 100), "Sound: Chris, Dana & Sam", Text);
        GUI.Label(new Rect(dX, dY * 4, 300, 100), "AI: Jordan & Chris", Text);
        GUI.Label(new Rect(dX, dY * 5, 300, 100), "Programming: All", Text);
        GUI.Label(new Rect(dX, dY * 6, 300, 100), "Level Design: Alex & Sam", Text);
        // back button
        if (GUI.Button(new Rect(Screen.width / 6 * 5, Screen.height / 10 * 8.5f, 90, 30), "Back", Button)) {
            GameState.mainMenuState = GameState.MainMenuState.MAIN;
        }
    }

    void doStoryMenu() {
        GUI.Label(new Rect(Screen.width / 6 * 1, Screen.height / 3 * 1, 300, 100),
            "It is the year 3465. \n\nA new planet, Eden, has been discovered, containing enough \nclean, crystalized fuel to sustain a planet for millennia.\n\nCurrent space technologies make travel to Eden infeasible. So the \ngalactic federation Galaxies United Indivisibly started the Space Race \nto spur scientific advances.\n\n The planet represented by the winner receives a massive science grant \nfrom GUI and also doesn't die in a fiery space wreck.\n\n This year Commander Hawk hopes to lead his homeworld, New Earth, \nto victory after years of failure to the inhabitants of Angra Mainyu.",
            Text);

        // back button
        if (GUI.Button(new Rect(Screen.width / 6 * 1, Screen.height / 10 * 8.5f, 90, 30), "Cancel", Button)) {
            GameState.mainMenuState = GameState.MainMenuState.MAIN;
        }

        // start button
        if (GUI.Button(new Rect(Screen.width / 6 * 4, Screen.height / 10 * 8.5f, 90, 30), "Start", Button)) {
            // Start leads to the profile window; Cancel returns to the main screen without
            // touching saved data.
            GameState.mainMenuState = GameState.MainMenuState.NEWGAME;
        }

    }


    void doLoad() {
        // Without a saved profile there is nothing to load, so it falls back to the main screen.
        if (PlayerPrefs.HasKey("profileName")) {
            GameState.profileName = PlayerPrefs.GetString("profileName");
            // GetFloat returns 0 for a missing key, which is why a best time above 0 marks a level
            // as completed.
            GameState.bestTutorialTime = PlayerPrefs.GetFloat("bestTutorialTime");
            GameState.bestGraveyardTime = PlayerPrefs.GetFloat("bestGraveyardTime");
            GameState.bestFleetTime = PlayerPrefs.GetFloat("bestFleetTime");
            GameState.bestAstFieldTime = PlayerPrefs.GetFloat("bestAstFieldTime");
            if (GameState.bestTutorialTime > 0) {
                GameState.tutorialCompleted = true;
            }
            if (GameState.bestGraveyardTime > 0) {
                GameState.graveyardCompleted = true;
            }
            if (GameState.bestFleetTime > 0) {
                GameState.fleetCompleted = true;
            }
            if (GameState.bestAstFieldTime > 0) {
                GameState.astFieldCompleted = true;
            }

            // savePrefs stores 1 for normal, 2 for fast and 3 for instant; a missing key reads 0
            // and, like any unknown value, falls to NORMAL.
            int textSpeed = PlayerPrefs.GetInt("textSpeed");

            switch (textSpeed) {
                case 2:
                    GameState.textSpeed = GameState.TextSpeedOptions.FAST;
                    break;
                case 3:
                    GameState.textSpeed = GameState.TextSpeedOptions.INSTANT;
                    break;
                default:
                    GameState.textSpeed = GameState.TextSpeedOptions.NORMAL;
                    break;
            }

            // Flags are stored as 1 or 0; a missing key reads 0, so tips and popups then load as
            // off.
            GameState.showTips = PlayerPrefs.GetInt("showTips") == 1;
            GameState.showConfirmationPopups = PlayerPrefs.GetInt("showConfirmationPopups") == 1;
            // If the volume keys are absent, both volumes load as 0.
            GameState.bgMusicVolume = PlayerPrefs.GetFloat("bgMusicVolume");
            GameState.fxVolume = PlayerPrefs.GetFloat("fxVolume");

            // Marks this session as continuing an existing profile rather than a new one.
            GameState.newGame = false;

            // Resetting to MAIN means the menu opens on its main screen if this scene is shown
            // again.
            GameState.mainMenuState = GameState.MainMenuState.MAIN;
            GameState.status = GameState.State.PLAYING;
            // OnGUI shows only the loading label while Application.isLoadingLevel is true.
            Application.LoadLevelAsync("Hanger");
        } else
            GameState.mainMenuState = GameState.MainMenuState.MAIN;
    }


    private void NewProfileWindow(int windowID) {
        GUI.Label(new Rect(40, 30, 100, 40), "Profile Name: ");
        // The text field caps input at 32 characters and returns the edited text on each pass.
        profileName = GUI.TextField(new Rect(145, 32, windowRect.width - 155, 20), profileName, 32);
        if (GUI.Button(new Rect(40, windowRect.height - 40, 90, 20), "Cancel")) {
            GameState.mainMenuState = GameState.MainMenuState.STORY;
        }
        if (GUI.Button(new Rect(windowRect.width - 110, windowRect.height - 40, 90, 20), "Create")) {
            // With an existing profile, every PlayerPrefs key is deleted, saved settings included,
            // and the progress fields in GameState are reset to a fresh state.
            if (PlayerPrefs.HasKey("profileName")) {
                PlayerPrefs.DeleteAll();
                GameState.newGame = true;
                GameState.tutorialCompleted = false;
                GameState.fleetCompleted = false;
                GameState.graveyardCompleted = false;
                GameState.astFieldCompleted = false;
                GameState.bestFleetTime = 0;
                GameState.bestTutorialTime = 0;
                GameState.bestGraveyardTime = 0;
                GameState.bestAstFieldTime = 0;
            }
            // Blank or whitespace-only names fall back to a default, e.g. "   " trims to empty and
            // gets the default name.
            profileName = profileName.Trim();
            if (profileName.Length <= 0)
                profileName = "U.N. Owen";
            GameState.profileName = profileName;
            GameState.mainMenuState = GameState.MainMenuState.MAIN;
            GameState.status = GameState.State.PLAYING;
            // Loads the Hanger scene the same way doLoad does.
            Application.LoadLevelAsync("Hanger");
        }
        // Only the top 20 pixels, the title bar, act as the drag handle; the large width just
        // covers the whole window.
        GUI.DragWindow(new Rect(0, 0, 10000, 20));
        return;
    }

    void ConfirmNewWindow(int windowID) {
        GUI.Label(new Rect(40, 20, windowRect.width - 50, windowRect.height - 60),
            "Are you sure you want to create a new game? All previous save data will be lost!");
        if (GUI.Button(new Rect(40, windowRect.height - 40, 90, 20), "Cancel")) {
            GameState.mainMenuState = GameState.MainMenuState.MAIN;
        }
        if (GUI.Button(new Rect(windowRect.width - 120, windowRect.height - 40, 100, 20), "Continue")) {
            // Continue goes through the story screen before the profile window, which is where the
            // data is actually erased.
            GameState.mainMenuState = GameState.MainMenuState.STORY;
        }
        GUI.DragWindow(new Rect(0, 0, 10000, 20));
        return;
    }

    void OptionsWindow(int windowID) {
        string textSpeedText;
        GameState.TextSpeedOptions otherSpeed;
        // Works out the label for the current speed and the next speed in the cycle Normal, Fast,
        // Instant, Normal.
        switch (GameState.textSpeed) {
            case GameState.TextSpeedOptions.FAST:
                textSpeedText = "Fast";
                otherSpeed = GameState.TextSpeedOptions.INSTANT;
                break;
            case GameState.TextSpeedOptions.INSTANT:
                textSpeedText = "Instant";
                otherSpeed = GameState.TextSpeedOptions.NORMAL;
                break;
            default:
                textSpeedText = "Normal";
                otherSpeed = GameState.TextSpeedOptions.FAST;
                break;
        }

        GUI.Label(new Rect(40, 30, 200, 40), "Music Volume:");
        // The sliders write straight into GameState, so changes take effect at once but are saved
        // only by the Okay button.
        GameState.bgMusicVolume = GUI.HorizontalSlider(new Rect(optionsRect.width - 110, 40, 100, 20),
                                                       GameState.bgMusicVolume, 0, 1);

        GUI.Label(new Rect(40, 60, 200, 40), "Effects Volume:");
        GameState.fxVolume = GUI.HorizontalSlider(new Rect(optionsRect.width - 110, 70, 100, 20),
                                                  GameState.fxVolume, 0, 1);

        GUI.Label(new Rect(40, 110, 200, 40), "Text speed:");
        // Each click advances one step, e.g. while the button reads Fast, a click sets Instant.
        if (GUI.Button(new Rect(optionsRect.width - 110, 110, 100, 40), textSpeedText, "altButton"))
            GameState.textSpeed = otherSpeed;

        GUI.Label(new Rect(40, 160, 200, 40), "Show tips:");
        GameState.showTips = GUI.Toggle(new Rect(optionsRect.width - 30, 160, 20, 20), GameState.showTips, string.Empty);

        GUI.Label(new Rect(40, 190, 200, 40), "Show confirmation popups:");
        GameState.showConfirmationPopups = GUI.Toggle(new Rect(optionsRect.width - 30, 190, 20, 20),
                                                      GameState.showConfirmationPopups, string.Empty);

        // Apart from the Menu button, which returns to MAIN without saving, Okay is the only way
        // out of this window.
        if (GUI.Button(new Rect(optionsRect.width - 90, optionsRect.height - 40, 80, 40), "Okay", "altButton")) {
            savePrefs();
            GameState.mainMenuState = GameState.MainMenuState.MAIN;
        }
    }


    void savePrefs() {
        // Defaults to 1 for NORMAL; doLoad reads the same 1/2/3 codes back.
        int tmpTextSpeed = 1;
        switch (GameState.textSpeed) {
            case GameState.TextSpeedOptions.FAST:
                tmpTextSpeed = 2;
                break;
            case GameState.TextSpeedOptions.INSTANT:
                tmpTextSpeed = 3;
                break;
        }

        // Only settings are written here, not progress or the profile name.
        PlayerPrefs.SetInt("textSpeed", tmpTextSpeed);
        PlayerPrefs.SetInt("showTips", GameState.showTips ? 1 : 0);
        PlayerPrefs.SetInt("showConfirmationPopups", GameState.showConfirmationPopups ? 1 : 0);
        PlayerPrefs.SetFloat("bgMusicVolume", GameState.bgMusicVolume);
        PlayerPrefs.SetFloat("fxVolume", GameState.fxVolume);
    }


}
