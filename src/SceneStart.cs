using UnityEngine;

/// <summary>
/// Same pre-race flow as AstFieldSceneStart, but the flyover does not orient to its path, the
/// opponent is held 100 units back on x, and the chase path is followed in reverse.
/// </summary>
public class SceneStart : MonoBehaviour {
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
	
	//control for countdown to begin race
	bool countdown;
	/// <summary>
	/// Becomes true at the three second mark and stays true; it ends the opponent pinning and gives
	/// enemy and player control once.
	/// </summary>
	bool control;
	bool played1;
	bool played2;
	bool played3;
	bool played4;
	
	//time the countdown began, and early player layer since ship needs to be collidable after scene
	float countdownStart;
	int playerLayer;



	// Use this for initialization
	void Start () 
	{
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
		// The loop comes from TriggerCourseViewReset calling itself on completion; iTween.Stop on
		// a key press breaks it.
		iTween.MoveTo(sceneCamera, iTween.Hash("path", iTweenPath.GetPath("CoursePath"), "time", 20f, "delay", 0.5f, "movetopath", false,
			"easetype", iTween.EaseType.easeInOutQuad, "oncompletetarget", gameObject, "oncomplete", "TriggerCourseViewReset"));
		
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only the first key press starts the race; after that gameStarted blocks the branch.
		if( Input.anyKeyDown && !gameStarted)
		{	
			gameStarted = true;
			
			//halt camera and fade out upon start command
			iTween.Stop(sceneCamera);
			iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "TriggerStart"));
		}
		
		//ensure opponent always stays back until countdown completed
		if (!control)
		{
			// Until control is given, the opponent is forced every frame to 100 units behind the
			// player on x.
			Vector3 opponentPos = player.transform.position;
			opponentPos.x -= 100;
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
				// SetActive must come first so the timer object receives the Trigger message.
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
			// Step by elapsed time: under 1 shows 3, under 2 shows 2, under 3 shows 1, under 4
			// shows GO!.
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
	
	void TriggerCourseViewReset()
	{
		//fade used to hide unwanted start glitch from ipod
		iTween.CameraFadeTo(1, 1);
		iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", 1f, "delay", 1f));
		iTween.MoveTo(sceneCamera, iTween.Hash("path", iTweenPath.GetPath("CoursePath"), "time", 20f, "movetopath", false, "delay", 1.5f,
			"easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "TriggerCourseViewReset"));
	}
	
	void TriggerStart()
	{
		//stop the course view sound
		sceneCamera.audio.Stop();
		
		//set the race music
		if (raceMusic)
		{
			sceneCamera.audio.clip = raceMusic;
		}
	
		//move camera to chase view
		iTween.MoveTo(sceneCamera, iTween.Hash("path", iTweenPath.GetPathReversed("PlayerViewPath"), "time", 2f, "looktarget", player.transform, "movetopath", false,
			"easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "TriggerCountDown"));

		//fade the camera back in on start
		iTween.CameraFadeTo(0, 0.5f);
		
		//start the sequence
		countdown = true;
		// The countdown clock starts now, so the two second camera move uses up the first two
		// seconds of the countdown.
		countdownStart = Time.time;
		
		//play enemy engines for race
		opponent.audio.Play();
	}
	
	/// <summary>
	/// Runs when the chase camera move ends, about two seconds in; it restores the layer stored in
	/// Start and reactivates the objects hidden there.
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
