/*
 * Runs a text tutorial window started by Trigger, typing each element out over time and drawing
 * textures on its first two steps. At step 2 it holds the Next button until the player has reached
 * every waypoint in order. Update handles Confirm, the optional control lock and the end check,
 * while OnGUI and TextWindow draw the window and buttons. Finishing or skipping sends Trigger to
 * each object in targets.
 */
using UnityEngine;

public class WaypointTutorial : MonoBehaviour {
	
	public AudioClip openSound;
	public AudioClip buttonSound;
	
	public GUISkin gSkin;
	
	public GameObject player;
	
	public Texture waypointTexture;
	public Texture arrowTexture;

	public bool allowPreviousButton = true;
	public bool allowConfirmButton = true;
	
	public bool allowControl = true;
	
	public string[] textElements;
	public bool instantText;
	public bool allowSkip;
	
	public int windowID;
	public Rect windowRect = new Rect(Screen.width/2 - 200, Screen.height - 220, 400, 100);
	public string windowName;
	
	public GameObject[] targets;
	public GameObject[] waypoints;
	int curWaypoint;
	
	private bool scriptEnabled;
	private bool readyToStep;
	private bool canStep = true;
	private float stepTime = 0;
	private int scriptStep = 0;
	
	void Update() {
		if (scriptEnabled) {
			// Handle user input
			if (Input.GetButtonDown("Confirm") && allowConfirmButton) {
				// The first Confirm press only reveals the full text; the next one advances if
				// canStep allows.
				if (readyToStep && canStep) {
					advanceStep();
				} else {
					readyToStep = true;
				}
			}
			
			// Disable player control if necessary
			if (!allowControl) {
				// Control is only cleared here while running; the end check sets it back to true.
				GameData.GameState.playerControl = false;
			}

			// Check for tutorial end
			if (scriptStep >= textElements.Length) {
				scriptEnabled = false;
				GameData.GameState.playerControl = true;
				foreach (GameObject go in targets) {
					go.SendMessage("Trigger");
				}
			}
			
			// Tutorial Specifics
			if (scriptStep == 2) {
				doWaypointTutorial();
			}
		}
	}

	void OnGUI() {
		// Make sure we should be doing stuff
		if (!scriptEnabled) {
			return;
		}
		if (GameData.GameState.status != GameData.GameState.State.PLAYING)	{
			return;
		}
		if (scriptStep >= textElements.Length) {
			return;
		}
		
		// Set this object's skin
		if (gSkin != null) {
			GUI.skin = gSkin;
		}
		
		// Slightly silly label
		string windowLabel = windowName + " (" + (scriptStep+1) + "/" + textElements.Length + ")";
		
		// Make the actual window
		windowRect = GUI.Window(windowID, windowRect, TextWindow, windowLabel);
		
		// Mouse-click prevention
		if (Input.GetMouseButtonDown(0))	{
			Vector2 mousePos;
			mousePos.x = Input.mousePosition.x;
			mousePos.y = Screen.height - Input.mousePosition.y;
			
			// Check to see if we are in the window
			if (windowRect.Contains(mousePos))	{
				// Block the mouse in game
				GameData.GameState.inUIElement = true;
				
				// Advance on mouseclicks in the window
				readyToStep = true;
			}
		}
		
		// Allow mouse in-game again
		if (Input.GetMouseButtonUp(0))	{
			GameData.GameState.inUIElement = false;
		}	
	}
	
	void TextWindow (int windowID) {
		// Get the text to display
		string printStr;
		float charTime = Time.time - stepTime;
		// The shown character count is the integer value of textSpeed times seconds since
		// stepTime; once it passes the text length, the full text shows and stepping is allowed.
		int chars = (int)((int)GameData.GameState.textSpeed * charTime);
		
		if (instantText) {
			readyToStep = true;
		}
		
		if (chars <= textElements[scriptStep].Length && !readyToStep) {
			printStr = textElements[scriptStep].Substring(0, chars);
		} else {
			readyToStep = true;
			printStr = textElements[scriptStep];
		}
		
		// Step Specifics
		if (scriptStep == 0) {
			GUI.DrawTexture(new Rect(0, 5, 90, 90), waypointTexture);
			GUI.Label(new Rect(90, 20, windowRect.width-100, windowRect.height-20),  printStr);		// Display printStr
		} else if (scriptStep == 1) {
			GUI.DrawTexture(new Rect(10, 20, 70, 70), arrowTexture);
			GUI.Label(new Rect(90, 20, windowRect.width-100, windowRect.height-20),  printStr);		// Display printStr
		} else {
			if (scriptStep == 2) {
				// The counter is appended after the reveal cut, so it shows in full even while the
				// text is still typing.
				printStr += "\n\nWaypoints: " + curWaypoint + "/" + waypoints.Length;
			}
			GUI.Label(new Rect(10, 20, windowRect.width-20, windowRect.height-20),  printStr);
		}
		
		// Buttons
		// Prev button
		if (scriptStep > 0 && allowPreviousButton && GUI.Button(new Rect(windowRect.width - 200, windowRect.height - 30, 90, 20), "Prev")) {
			if (buttonSound) {
				player.audio.PlayOneShot(buttonSound, GameData.GameState.fxVolume);
			}
			// Going back restores canStep, which advanceStep cleared on entering step 2, so
			// earlier steps can move forward again.
			canStep = true;
			scriptStep--;
			// An old stepTime makes the elapsed time large, so the earlier text is shown whole.
			stepTime = -100;
		}
		
		// Next/Close button
		if (canStep) {
			string buttonLabel = "Next";
			if (scriptStep+1 >= textElements.Length) {
				buttonLabel = "Close";
			}
			
			if (GUI.Button(new Rect(windowRect.width - 100, windowRect.height - 30, 90, 20), buttonLabel)) {
				advanceStep();
			}
		}
		
		// Skip button
		if (allowSkip && GUI.Button(new Rect(10, windowRect.height - 30, 90, 20), "Skip")) {
			if (buttonSound) {
				player.audio.PlayOneShot(buttonSound, GameData.GameState.fxVolume);
			}
			foreach (GameObject go in waypoints) {
				go.renderer.enabled = false;
			}
			// Hides all waypoints and sets the step to the text count, so the end check in Update
			// finishes the tutorial.
			scriptStep = textElements.Length;
			stepTime = Time.time;
		}
		
		GUI.DragWindow(new Rect(0, 0, 10000, 20));
	}
	
	void Trigger() {
		if (openSound) {
			player.audio.PlayOneShot(openSound, GameData.GameState.fxVolume);
		}
		scriptEnabled = true;
		stepTime = Time.time;
		scriptStep = 0;
	}
	
	void advanceStep() {
		if (buttonSound) {
			player.audio.PlayOneShot(buttonSound, GameData.GameState.fxVolume);
		}
		scriptStep++;
		stepTime = Time.time;
		// canStep is left as it is except on entering step 2, so steps 0 and 1 and those after 2
		// can always move on.
		readyToStep = false;
		
		// Pause tutorial for waypoint
		if (scriptStep == 2) {
			canStep = false;
		}
	}
	
	void doWaypointTutorial() {
		// Do we need to toggle the last waypoint?
		if (curWaypoint > 0) {
			// The previous waypoint is hidden every frame, which also hides the last one once the
			// counter reaches the end.
			waypoints[curWaypoint-1].renderer.enabled = false;
		}
		
		if (curWaypoint < waypoints.Length) {
			// Set waypoint visibility
			GameObject cTarget = waypoints[curWaypoint];
			cTarget.renderer.enabled = true;
			
			// Check for proximity to waypoint
			if ((cTarget.transform.position - player.transform.position).magnitude < 100) {
				curWaypoint++;
			}
		} else {
			canStep = true;
		}
	}
}
