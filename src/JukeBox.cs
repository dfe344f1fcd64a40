/*
 * Keeps the camera's music going. Trigger picks a random clip that differs from the last one and
 * plays a transition effect. Update restarts the camera's AudioSource whenever it is silent, once
 * the transition sound's length has passed since the last Trigger.
 */
using UnityEngine;

public class JukeBox : MonoBehaviour {

    public AudioClip[] music;
    public AudioClip transitionSound;

    private float transitionTime;
    /// <summary>
    /// -1 means no song has been chosen yet, so the first pick may be any index.
    /// </summary>
    private int curSong = -1;

	// Update is called once per frame
	void Update () 
    {
        if (!Camera.main.audio.isPlaying)
        {
            // Waits out the transition effect so the new clip starts after it.
            if (Time.time - transitionTime > transitionSound.length)
            {
                Camera.main.audio.Play();
            }
        }
	}

    void Trigger()
    {
        if(music.Length > 0)
        {
            Camera.main.audio.Stop();

            int nextSong;

            // Our goal here is to avoid playing the same song.
            do
            {
                nextSong = Random.Range(0, music.Length);
            }
            while (nextSong == curSong && music.Length > 1);

            Camera.main.audio.clip = music[nextSong];
            Camera.main.audio.PlayOneShot(transitionSound, GameData.GameState.fxVolume);

            transitionTime = Time.time;
            curSong = nextSong;
        }
    }
}
