/*
 * Penalises leaving the safe path. Each frame it checks whether the player's collider bounds
 * overlap any safe-zone collider, and it keeps refreshing safeZoneExitTime while they do, so time
 * outside counts from the last frame inside. doSpookyScaryStuff escalates with that time: a slow
 * heartbeat at 1 s, a fast heartbeat and a fade to black at 2 s, a scare sound at 3.2 s, and Die
 * at 5 s. Re-entering a zone stops the sounds and fades back in. OnGUI shows a warning between 1
 * and 3 s outside. Once deathforsure is set, the zone checks and escalation stop.
 */
using UnityEngine;

public class SafeZoneScript : MonoBehaviour {

	public GUISkin gSkin;
    public AudioClip heartbeatSlow;
    public AudioClip heartbeatFast;
    public AudioClip spookyScarySound;
    public AudioSource scaryFXPlayer;
    public Collider[] safeZones;
    public GameObject opponent;
    public Transform player;

    private float safeZoneExitTime;
    private bool deathforsure;
    private bool playingSlowHeartbeat;
    private bool playingFastHeartbeat;

    private bool playerInSafeZone = true;
    
    void Start()
    {
        iTween.CameraFadeAdd();
    }

	// Update is called once per frame
	void Update () {
        if (enabled)
        {
            if (!deathforsure)
            {
                if (playerInSafeZone)
                {
                    // Refreshed while inside, so the clock starts from the moment the player
                    // leaves.
                    safeZoneExitTime = Time.time;
                }

                bool wasInSafeZone = playerInSafeZone;
                // The player counts as outside until a zone overlaps. Bounds are axis-aligned
                // boxes, so the test is coarse.
                playerInSafeZone = false;

                foreach (Collider c in safeZones)
                {
                    if (c.bounds.Intersects(player.collider.bounds))
                    {

                        // Only true on the first overlapping zone of the first frame back inside,
                        // so the recovery runs once per re-entry.
                        if (!wasInSafeZone && !playerInSafeZone)
                        {
                            scaryFXPlayer.Stop();
                            iTween.Stop(this.gameObject);
                            iTween.CameraFadeTo(0, 1);
                            // Clearing both flags lets the slow heartbeat play again on the next
                            // exit.
                            playingFastHeartbeat = false;
                            playingSlowHeartbeat = false;
                        }
                        playerInSafeZone = true;
                        
                    }
                }
            }

            if (!playerInSafeZone && !deathforsure)
            {
                doSpookyScaryStuff();
            }
        }
	}

    void OnGUI()
    {
        if (enabled == false || GameData.GameState.status != GameData.GameState.State.PLAYING)
        {
            return;
        }

        if(gSkin != null)
        {
            GUI.skin = gSkin;
        }

        float timer = Time.time - safeZoneExitTime;

        // For example, 1.5 s outside shows "Return to the path", and at 3 s the warning
        // disappears.
        if (!playerInSafeZone && timer >= 1 && timer < 3)
        {
            GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 20, 200, 40), "Return to the path", "LoadText");
        }
    }

    void doSpookyScaryStuff()
    {
        float timer = Time.time - safeZoneExitTime;
        // The checks run from the longest time down, so each time falls into exactly one stage;
        // for example, 2.5 s lands in the fast-heartbeat branch.
        if(timer >= 5)
        {
            player.gameObject.SendMessage("Die");
            deathforsure = true;
        }
        else if(timer >= 3.2f)
        {
            // This requires the fast heartbeat to be playing, so the scare sound plays once and
            // only after that stage.
            if (scaryFXPlayer && spookyScarySound && playingFastHeartbeat)
            {
                scaryFXPlayer.Stop();
                scaryFXPlayer.PlayOneShot(spookyScarySound, GameData.GameState.fxVolume);
                playingFastHeartbeat = false;
            }
        }
        else if(timer >= 2)
        {
            // The fade reaches black after 4 s and calls GruesomeDeath.
            iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 4f, "oncompletetarget", this.gameObject, "oncomplete", "GruesomeDeath"));

            if (scaryFXPlayer && heartbeatFast && playingSlowHeartbeat)
            {
                scaryFXPlayer.Stop();
                scaryFXPlayer.PlayOneShot(heartbeatFast, GameData.GameState.fxVolume);
                playingSlowHeartbeat = false;
                playingFastHeartbeat = true;
            }
        }
        else if(timer >= 1)
        {
            if(scaryFXPlayer && heartbeatSlow && !playingSlowHeartbeat)
            {
                scaryFXPlayer.Stop();
                scaryFXPlayer.PlayOneShot(heartbeatSlow, GameData.GameState.fxVolume);
                playingSlowHeartbeat = true;
            }
            
        }
    }

    /// <summary>
    /// Sets deathforsure, which halts the zone checks and escalation in Update.
    /// </summary>
    void GruesomeDeath()
    {
        if(scaryFXPlayer)
        {
            scaryFXPlayer.Stop();
        }

        if(opponent)
        {
            opponent.SetActive(false);
        }

        deathforsure = true;
    }
}
