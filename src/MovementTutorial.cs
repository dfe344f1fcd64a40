/*
 * Runs a step-by-step tutorial window that starts when Trigger arrives and types out each text
 * element over time. Each step sets which of look, strafe and acceleration the player may use.
 * advanceStep clears the step flags, and steps 1 and 2 stay locked until every look target is
 * faced or all four strafe directions are used. Once the step index passes the last text element,
 * control returns and target receives Trigger.
 */
using UnityEngine;

public class MovementTutorial : MonoBehaviour {
	
	public AudioClip openSound;
	public AudioClip buttonSound;
	public AudioClip lookTargetSound;
	
	public GUISkin gSkin;
	
	public GameObject target;
	public GameObject player;

	public Texture checkTexture;

	public bool allowPreviousButton = true;
	public bool allowConfirmButton = true;

	public string[] textElements;
	public bool instantText;
	public bool allowSkip;

	public int windowID = 1;
	public Rect windowRect = new Rect(Screen.width/2 - 200, Screen.height - 220, 400, 100);
	public string windowName;

	public GameObject[] lookTargets;
	public GameObject rollTipTarget;
	int curLookTarget;

	bool strafedUp;
	bool strafedDown;
	bool strafedLeft;
	bool strafedRight;

	bool scriptEnabled;
	bool readyToStep;
	bool canStep;
	float stepTime = 0;
	int scriptStep = 0;
	
	void Update() {
		if (scriptEnabled) {
			// Handle user input
			if (Input.GetButtonDown("Confirm") && allowConfirmButton) {
				// A first Confirm press only sets readyToStep, which makes TextWindow show the
				// full text; a second press advances once the step also allows it.
				if (readyToStep && canStep) {
					advanceStep(1);
				} else {
					readyToStep = true;
				}
			}
			
			// Do the tutorial steps
			switch(scriptStep) {
			case 0: // Intro
				canStep = true;
				GameData.GameState.playerControl = false;
				break;
			case 1: // Look around
				doLookTutorial();
				GameData.GameState.playerControl = true;
				GameData.GameState.playerLook = true;
				GameData.GameState.playerStrafe = false;
				GameData.GameState.playerAccelerate = false;
				break;
			case 2: // Strafe
				doStrafeTutorial();
				GameData.GameState.playerControl = true;
				GameData.GameState.playerLook = false;
				GameData.GameState.playerStrafe = true;
				GameData.GameState.playerAccelerate = false;
				break;
			default: // Last step
				canStep = true;
				GameData.GameState.playerControl = true;
				GameData.GameState.playerLook = true;
				GameData.GameState.playerStrafe = true;
				GameData.GameState.playerAccelerate = true;
				break;
			}

			// Check for tutorial end
			if (scriptStep >= textElements.Length) {
				scriptEnabled = false;
				GameData.GameState.playerControl = true;
				
				if (target != null) {
					target.SendMessage("Trigger");
				}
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
			// Input measures y from the bottom of the screen while GUI rectangles measure from the
			// top, so y is flipped before the containment test.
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
		// The character count grows with the integer value of the textSpeed setting times seconds
		// since stepTime; for example, a value of 20 after 1.5 seconds shows 30 characters.
		int chars = (int)((int)GameData.GameState.textSpeed * charTime);

		if (instantText) {
			readyToStep = true;
		}

		// Once the count passes the text length, or readyToStep was set by Confirm, a click or
		// instantText, the full text is shown and readyToStep stays set.
		if (chars <= textElements[scriptStep].Length && !readyToStep) {
			printStr = textElements[scriptStep].Substring(0, chars);
		} else {
			readyToStep = true;
			printStr = textElements[scriptStep];
		}

		// Display printStr
		GUI.Label(new Rect(10, 20, windowRect.width-20, windowRect.height-20),  printStr);

		// Special cases
		if (scriptStep == 1) {
			// Look tutorial
			windowRect.height = 200;
			GUI.Label(new Rect(10, windowRect.height-60, 100, 30), "Targets: " + curLookTarget + "/" + lookTargets.Length);
		}

		if (scriptStep == 2) {
			// Strafe tutorial
			windowRect.height = 240;

			// Up
			GUI.Label(new Rect(10, windowRect.height-120, 200, 20), "Strafe Up (Default: W):");
			if (strafedUp) {
				GUI.DrawTexture(new Rect(210, windowRect.height-120, 20, 20), checkTexture);
			}

			// Down
			GUI.Label(new Rect(10, windowRect.height-100, 200, 20), "Strafe Down (Default: S):");
			if (strafedDown) {
				GUI.DrawTexture(new Rect(210, windowRect.height-100, 20, 20), checkTexture);
			}

			// Left
			GUI.Label(new Rect(10, windowRect.height-80, 200, 20), "Strafe Left (Default: A):");
			if (strafedLeft) {
				GUI.DrawTexture(new Rect(210, windowRect.height-80, 20, 20), checkTexture);
			}

			// Right
			GUI.Label(new Rect(10, windowRect.height-60, 200, 20), "Strafe Right (Default: D):");
			if (strafedRight) {
				GUI.DrawTexture(new Rect(210, windowRect.height-60, 20, 20), checkTexture);
			}
		}

		if (scriptStep == 3) {
			// Cleanup for last step
			windowRect.height = 170;
		}
		
		// Buttons
		// Prev button
		if (scriptStep > 0 && allowPreviousButton && GUI.Button(new Rect(windowRect.width - 200, windowRect.height - 30, 90, 20), "Prev")) {
			if (buttonSound) {
				player.audio.PlayOneShot(buttonSound, GameData.GameState.fxVolume);
			}
			scriptStep--;
			// A stepTime far in the past makes the elapsed time large, so the earlier text is
			// shown in full rather than typed again.
			stepTime = -100;
		}

		// Next/Close button
		if (canStep) {
			string buttonLabel = "Next";
			// On the last element the button reads Close; pressing it moves scriptStep to the text
			// count, which ends the tutorial in Update.
			if (scriptStep+1 >= textElements.Length) {
				buttonLabel = "Close";
			}

			if (GUI.Button(new Rect(windowRect.width - 100, windowRect.height - 30, 90, 20), buttonLabel)) {
				advanceStep(1);
			}
		}

		// Skip button
		if (allowSkip && GUI.Button(new Rect(10, windowRect.height - 30, 90, 20), "Skip")) {
			if (buttonSound) {
				player.audio.PlayOneShot(buttonSound, GameData.GameState.fxVolume);
			}
			foreach (GameObject go in lookTargets) {
				go.renderer.enabled = false;
			}
			// Jumping to the text count lets the end check in Update stop the tutorial and send
			// Trigger to target.
			scriptStep = textElements.Length;
			stepTime = Time.time;
		}

		// Only the top 20-pixel strip of the window acts as a drag handle.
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

	void advanceStep(int num) {
		if (buttonSound) {
			player.audio.PlayOneShot(buttonSound, GameData.GameState.fxVolume);
		}
		scriptStep += num;
		stepTime = Time.time;
		readyToStep = false;
		// canStep is cleared here, so each step must set it again: step 0 and steps after 2 do so
		// every frame, while steps 1 and 2 do so only after their checks pass.
		canStep = false;

		// Make sure we start the tipping tutorial
		if (scriptStep == 1) {
			rollTipTarget.SendMessage("Trigger");
		}
	}

	void doLookTutorial() {
		if (curLookTarget < lookTargets.Length) {
			GameObject cTarget = lookTargets[curLookTarget];
			cTarget.renderer.enabled = true;

			// A target counts once the player's forward direction is within 10 degrees of the line
			// to it; it is then hidden, and the next one is shown on the following frame.
			if (Vector3.Angle(player.transform.forward, (cTarget.transform.position - player.transform.position)) <= 10) {
				if (lookTargetSound) {
					player.audio.PlayOneShot(lookTargetSound, GameData.GameState.fxVolume);
				}
				cTarget.renderer.enabled = false;
				curLookTarget++;
			}
		} else {
			canStep = true;
		}
	}

	void doStrafeTutorial() {
		PhysicsObject pObj = player.GetComponent(typeof(PhysicsObject)) as PhysicsObject;
		// Only movement faster than 20 counts, and a direction is marked when velocity lies within
		// 45 degrees of it; the marks are never cleared, so they stay set after leaving this step.
		if (pObj.Velocity.magnitude > 20) {
			if (Vector3.Angle(pObj.Velocity, player.transform.up) < 45) {
				strafedUp = true;
			} 

			if (Vector3.Angle(pObj.Velocity, -player.transform.up) < 45) {
				strafedDown = true;
			} 

			if (Vector3.Angle(pObj.Velocity, -player.transform.right) < 45) {
				strafedLeft = true;
			} 

			if (Vector3.Angle(pObj.Velocity, player.transform.right) < 45) {
				strafedRight = true;
			}
		}

		if (strafedUp && strafedDown && strafedLeft && strafedRight) {
			canStep = true;
		}
	}
}
