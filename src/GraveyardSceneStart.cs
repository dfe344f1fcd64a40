/*
 * Runs the Graveyard race intro. Start freezes the opponent AI, player control, the HUD, the
 * player camera and the timer, then loops the scene camera along "CoursePath". The first key press
 * fades to black and calls TriggerStart, which restores the camera, swaps in race music and starts
 * a four-second countdown. The following fade-in calls TriggerCountDown, which re-enables the HUD,
 * the camera, the ship layer and the hidden objects. OnGUI and Update both time the countdown from
 * countdownStart: OnGUI draws 3, 2, 1, GO! with a beep each, and Update hands over control at 3 s.
 */
using UnityEngine;

public class GraveyardSceneStart : MonoBehaviour {

	public GUISkin gSkin;

    public AudioClip beep1;
    public AudioClip beep2;
    public AudioClip beep3;
    public AudioClip beep4;
    public AudioClip raceMusic;

    public GameObject[] disableAtStart;
    public GameObject sceneCamera;
    public GameObject player;
    public GameObject playerShip;
    public GameObject opponent;
    public GameObject audioPlayer;
    public GameObject timer;

    /// <summary>
    /// gameStarted latches the first key press; countdown runs from TriggerStart until 4 s later;
    /// control records that the race has been handed over.
    /// </summary>
    bool gameStarted;
    bool countdown;
    bool control;

    /// <summary>
    /// Each flag makes its beep play once, even though OnGUI runs several times per frame.
    /// </summary>
    bool played1;
    bool played2;
    bool played3;
    bool played4;

    float countdownStart;

    /// <summary>
    /// Holds the ship's own layer while it is parked on Default during the intro.
    /// </summary>
    int playerLayer;

    Vector3 camPosition;
    Quaternion camRotation;

    // Use this for initialization
    void Start()
    {
        // Saved so TriggerStart can put the camera back after the flyover has moved it.
        camPosition = sceneCamera.transform.position;
        camRotation = sceneCamera.transform.rotation;

        newEnemyAI_WP opponentAI = opponent.GetComponent<newEnemyAI_WP>();
        opponentAI.enabled = false;
        GameData.GameState.playerControl = false;

        ShipHUD hud = player.GetComponent<ShipHUD>();
        hud.enabled = false;
        FirstPersonCamera playerCam = player.GetComponent<FirstPersonCamera>();
        playerCam.enabled = false;

        timer.SetActive(false);
        
        playerLayer = playerShip.layer;
        // The ship stays on Default until TriggerCountDown restores the saved layer.
        playerShip.layer = LayerMask.NameToLayer("Default");

        foreach (GameObject g in disableAtStart)
        {
            g.SetActive(false);
        }

        iTween.CameraFadeAdd();
        iTween.CameraFadeFrom(1, 1);
        // The completion callback restarts the flyover through TriggerCourseViewReset, so it loops
        // until a key is pressed.
        iTween.MoveTo(sceneCamera, iTween.Hash("path", iTweenPath.GetPath("CoursePath"), "time", 20f, "delay", .5f, "orienttopath", true, "movetopath", false, "easetype", iTween.EaseType.easeInOutQuad, "oncompletetarget", this.gameObject, "oncomplete", "TriggerCourseViewReset"));
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.anyKeyDown && !gameStarted)
        {
            gameStarted = true;
            // Stopping the camera's tween ends the flyover loop before the fade to black calls
            // TriggerStart.
            iTween.Stop(sceneCamera);
            iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", .5f, "oncompletetarget", this.gameObject, "oncomplete", "TriggerStart"));
        }

        // Until control is handed over, the opponent is pinned 100 units along -x from the player
        // every frame. For example, a player at x = 20 puts the opponent at x = -80.
        if (!control)
        {
            Vector3 pPos = player.transform.position;
            pPos.x -= 100;

            opponent.transform.position = pPos;
        }

        if (countdown)
        {
            // The countdown runs four seconds from countdownStart: the opponent, player control,
            // music and timer start at 3s, and the flag clears at 4s once they have.
            if (Time.time - countdownStart >= 4 && control)
            {
                countdown = false;
            }
            else if (Time.time - countdownStart >= 3 && !control)
            {
                // Runs once, because control becomes true here. From 3 to 4 s neither branch
                // matches, and at 4 s the first branch ends the countdown.
                newEnemyAI_WP opponentAI = opponent.GetComponent<newEnemyAI_WP>();
                opponentAI.enabled = true;
                GameData.GameState.playerControl = true;
                sceneCamera.audio.Play();
                control = true;
                timer.SetActive(true);
                // GraveyardTimerManager sends the same message when the race ends.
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

        if(!gameStarted)
        {
            GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height - 100, 600, 100), "Press any key to begin", "LoadText");
        }

        // The countdown is only drawn while the state is PLAYING. The beeps are tied to the
        // drawing, so they are skipped at other times too.
        if (countdown && GameData.GameState.status == GameData.GameState.State.PLAYING)
        {
            // Elapsed time picks the label: 0.4 s shows "3", 1.5 s "2", 2.7 s "1" and 3.5 s "GO!".
            // From 4 s on, nothing is drawn.
            if (Time.time - countdownStart < 1)
            {
                GUI.Label(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 100), "3", "LoadText");

                if (!played1 && beep1)
                {
                    audioPlayer.audio.PlayOneShot(beep1, GameData.GameState.fxVolume);
                    played1 = true;
                }
            }
            else if (Time.time - countdownStart < 2)
            {
                GUI.Label(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 100), "2", "LoadText");

                if (!played2 && beep2)
                {
                    audioPlayer.audio.PlayOneShot(beep2, GameData.GameState.fxVolume);
                    played2 = true;
                }
            }
            else if (Time.time - countdownStart < 3)
            {
                GUI.Label(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 100), "1", "LoadText");

                if (!played3 && beep3)
                {
                    audioPlayer.audio.PlayOneShot(beep3, GameData.GameState.fxVolume);
                    played3 = true;
                }
            }
            else if (Time.time - countdownStart < 4)
            {
                GUI.Label(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 100), "GO!", "LoadText");

                if (!played4 && beep4)
                {
                    audioPlayer.audio.PlayOneShot(beep4, GameData.GameState.fxVolume);
                    played4 = true;
                }
            }
        }
    }

    /// <summary>
    /// Re-runs the flyover: fade to black over 1 s, fade back in from 1 s to 2 s, and restart the
    /// camera path after 1.5 s. Its completion calls this method again, which forms the loop.
    /// </summary>
    void TriggerCourseViewReset()
    {
        iTween.CameraFadeTo(1, 1);
        iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", 1f, "delay", 1f));
        iTween.MoveTo(sceneCamera, iTween.Hash("path", iTweenPath.GetPath("CoursePath"), "time", 20f, "movetopath", false, "orienttopath", true, "delay", 1.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "TriggerCourseViewReset"));
    }

    /// <summary>
    /// Called when the fade to black after the key press ends. The camera is reset and the
    /// countdown clock starts here, while the HUD and player camera wait for the fade-in.
    /// </summary>
    void TriggerStart()
    {
        sceneCamera.audio.Stop();
        if(raceMusic)
        {
            // Only the clip is replaced; Update starts playback at the 3 s mark.
            sceneCamera.audio.clip = raceMusic;
        }

        sceneCamera.transform.position = camPosition;
        sceneCamera.transform.rotation = camRotation;
        iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", .5f, "oncompletetarget", this.gameObject, "oncomplete", "TriggerCountDown"));
        countdown = true;
        countdownStart = Time.time;
    }

    void TriggerCountDown()
    {
        ShipHUD hud = player.GetComponent<ShipHUD>();
        hud.enabled = true;
        FirstPersonCamera playerCam = player.GetComponent<FirstPersonCamera>();
        playerCam.enabled = true;

        playerShip.layer = playerLayer;

        foreach (GameObject g in disableAtStart)
        {
            g.SetActive(true);
        }
    }
}
