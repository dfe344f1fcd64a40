using UnityEngine;

/// <summary>
/// Drives the pre-race sequence: a looping course flyover until any key, then a fade to the chase
/// view and a four second countdown that hands control to the player and opponent at three seconds.
/// </summary>
public class AstFieldSceneStart : MonoBehaviour {
	//where the gui skin will be found 
	public GUISkin gSkin;
	
	//clips to play at countdown
	public AudioClip beep1;
	public AudioClip beep2;
	public AudioClip beep3;
	public AudioClip beep4;
	
	//music to be played during race
	public AudioClip raceMusic;
	
	//gameobjects to disable
	public GameObject[] disableAtStart;
	
	//other necessary objects
	public GameObject sceneCamera;
	public GameObject player;
	public GameObject playerShip;
	public GameObject opponent;
	public GameObject audioPlayer;
	public GameObject timer;
	
	//whether game has been started
	bool gameStarted;
	
	/// <summary>
	/// Countdown is true from TriggerStart until four seconds later; control flips once at three
	/// seconds and from then on stops the opponent from being pinned.
	/// </summary>
	bool countdown;
	bool control;
	/// <summary>
	/// Each played flag makes its beep fire once, even though OnGUI runs several times per frame.
	/// </summary>
	bool played1;
	bool played2;
	bool played3;
	bool played4;
	float countdownStart;
	
	//for storing early player layer since ship needs to be collidable after scene
	int playerLayer;
	
	//overview camera position and rotation for course view
	Vector3 camPosition;
	Quaternion camRotation;
	
	// Use this for initialization
	void Start () 
	{	
		//store where the camera is in the inspector
		camPosition = sceneCamera.transform.position;
		// Stored but never read again here; the flyover is driven by the iTween path instead.
		camRotation = sceneCamera.transform.rotation;
		
		//disable enemy control
		newEnemyAI_WP enemy = (newEnemyAI_WP) opponent.GetComponent(typeof(newEnemyAI_WP));
		enemy.enabled = false;
		
		//stop player from controlling ship and disable player scripts until race starts
		GameData.GameState.playerControl = false;
		ShipHUD playerHUD = (ShipHUD) player.GetComponent(typeof(ShipHUD));
		playerHUD.enabled = false;
		FirstPersonCamera firstCamera = (FirstPersonCamera) player.GetComponent(typeof(FirstPersonCamera));
		firstCamera.enabled = false;
		
		//disable the timer
		timer.SetActive(false);
		
		//store player layer for later and set to default to avoid collisions at the start
		playerLayer = playerShip.layer;
		// The ship stays on Default until TriggerCountDown restores the stored layer, so anything
		// reading the ship's layer sees Default during the intro.
		playerShip.layer = LayerMask.NameToLayer("Default");
		
		//disable non required objects so the normal mesh-collider asteroids...
		//...don't conflict with the box collider model lodded ones for the countdown
		foreach(GameObject disable in disableAtStart)
		{
			disable.SetActive(false);
		}
		
		//fade in and move the camera along the course for course view
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(1f, 1f);
		// The oncomplete callback calls TriggerCourseViewReset, which restarts the same path with
		// itself as callback, so the flyover loops until iTween.Stop is called on a key press.
		iTween.MoveTo(sceneCamera, iTween.Hash("path", iTweenPath.GetPath("CoursePath"), "time", 20f, "delay", 0.5f, "orienttopath", true, "movetopath", false, "easetype", iTween.EaseType.easeInOutQuad, 
			"oncompletetarget", gameObject, "oncomplete", "TriggerCourseViewReset"));
		
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The gameStarted check lets only the first key press start the race; later presses do
		// nothing.
		if( Input.anyKeyDown && !gameStarted)
		{
			gameStarted = true;
			
			//halt camera and fade out upon start command
			iTween.Stop(sceneCamera);
			// TriggerStart runs only after this half second fade to black finishes, so the camera
			// jump is hidden.
			iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "TriggerStart"));
		}
		
		//ensure opponent always stays back until countdown completed
		if (!control)
		{
			// Until control is given, the opponent is forced every frame to 100 units ahead of the
			// player on z, which overrides any other movement.
			Vector3 opponentPos = player.transform.position;
			opponentPos.z += 100;
			opponent.transform.position = opponentPos;
		}
		
		//check for countdown
		if (countdown)
		{
			//end countdown after four seconds, once control has been given
			if (Time.time - countdownStart >= 4 && control)
			{
				countdown = false;
			}
			
			//give the player control at three seconds
			else if (Time.time - countdownStart >= 3 && !control)
			{

				//allow enemy control
				newEnemyAI_WP enemy = (newEnemyAI_WP) opponent.GetComponent(typeof(newEnemyAI_WP));
				enemy.enabled = true;
				opponent.audio.Stop();
				
				//give control to player
				GameData.GameState.playerControl = true;
				
				//play game's background sound
				sceneCamera.audio.Play();
				
				control = true;
				
				//start the timer!
				timer.SetActive(true);
				// The timer must be active before the message is sent, or SendMessage would reach
				// no receiver on an inactive object.
				timer.SendMessage("Trigger");
			}
		}
	}
	
	void OnGUI()
	{
		if (gSkin != null)
		{
			GUI.skin = gSkin;
		}
		
		//ask for a key press to begin
		if (!gameStarted)
		{
			GUI.Label(new Rect(Screen.width/2 - 300, Screen.height - 100, 600, 100), "Press any key to begin", "LoadText");
		}
		
		//display the countdown
		if (countdown && GameData.GameState.status == GameData.GameState.State.PLAYING)
		{
			// The elapsed time picks the step: 0 to 1 shows 3, 1 to 2 shows 2, 2 to 3 shows 1, and
			// 3 to 4 shows GO!, when control is also given.
			if (Time.time - countdownStart < 1)
			{
				GUI.Label(new Rect(Screen.width/2 - 50, Screen.height/2 - 50, 100, 100), "3", "LoadText");
				if (!played1 && beep1)
				{
					audioPlayer.audio.PlayOneShot(beep1, GameData.GameState.fxVolume);
					played1 = true;
				}
			}
			else if (Time.time - countdownStart < 2)
			{
				GUI.Label(new Rect(Screen.width/2 - 50, Screen.height/2 - 50, 100, 100), "2", "LoadText");
				if (!played2 && beep2)
				{
					audioPlayer.audio.PlayOneShot(beep2, GameData.GameState.fxVolume);
					played2 = true;
				}
			}
			else if (Time.time - countdownStart < 3)
			{
				GUI.Label(new Rect(Screen.width/2 - 50, Screen.height/2 - 50, 100, 100), "1", "LoadText");
				if (!played3 && beep3)
				{
					audioPlayer.audio.PlayOneShot(beep3, GameData.GameState.fxVolume);
					played3 = true;
				}
			}
			else if (Time.time - countdownStart < 4)
			{
				GUI.Label(new Rect(Screen.width/2 - 50, Screen.height/2 - 50, 100, 100), "GO!", "LoadText");
				if (!played4 && beep4)
				{
					audioPlayer.audio.PlayOneShot(beep4, GameData.GameState.fxVolume);
					played4 = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Fades to black and back in, then restarts the flyover from the path start with a linear ease
	/// and itself as callback, forming the loop.
	/// </summary>
	void TriggerCourseViewReset()
	{
		//fade used to hide unwanted start glitch from ipod
		iTween.CameraFadeTo(1, 1);
		iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", 1f, "delay", 1f));
		iTween.MoveTo(sceneCamera, iTween.Hash("path", iTweenPath.GetPath("CoursePath"), "time", 20f, "movetopath", false, "orienttopath", true, "delay", 1.5f, "easetype", iTween.EaseType.linear, 
			"oncompletetarget", gameObject, "oncomplete", "TriggerCourseViewReset"));
	}
	
	/// <summary>
	/// Runs as the callback of the fade out after the key press; the countdown clock starts here,
	/// before the two second camera move ends.
	/// </summary>
	void TriggerStart()
	{
		//stop the course view sound
		sceneCamera.audio.Stop();
		
		//set the race music
		if (raceMusic)
		{
			// Without raceMusic the course view clip stays assigned and is played again when
			// control is given.
			sceneCamera.audio.clip = raceMusic;
		}
	
		//move camera to chase view
		iTween.MoveTo(sceneCamera, iTween.Hash("path", iTweenPath.GetPath("PlayerViewPath"), "time", 2f, "looktarget", player.transform, "movetopath", false, "easetype", iTween.EaseType.linear, 
			"oncompletetarget", gameObject, "oncomplete", "TriggerCountDown"));

		//fade the camera back in on start
		iTween.CameraFadeTo(0, 0.5f);
		
		//start the sequence
		countdown = true;
		countdownStart = Time.time;
		
		//play enemy engines for race
		opponent.audio.Play();

	}
	
	/// <summary>
	/// Runs when the chase view camera move ends, about two seconds into the countdown, one second
	/// before the player gets control.
	/// </summary>
	void TriggerCountDown()
	{
		//fade in as soon as we go into place
		iTween.CameraFadeFrom(1, 1);
		
		//enable control scripts for player
		ShipHUD playerHUD = (ShipHUD) player.GetComponent(typeof(ShipHUD));
		playerHUD.enabled = true;
		FirstPersonCamera firstCamera = (FirstPersonCamera) player.GetComponent(typeof(FirstPersonCamera));
		firstCamera.enabled = true;
		
		//let player ship be collidable now that scene is done
		playerShip.layer = playerLayer;
		
		//enable objects that were disabled at the beginning i.e. asteroids
		foreach(GameObject enable in disableAtStart)
		{
			enable.SetActive(true);
		}
	}
}
