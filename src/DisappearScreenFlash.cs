using UnityEngine;

/// <summary>
/// Flashes the camera from black, deactivates the listed objects and plays an optional sound on
/// Trigger.
/// </summary>
public class DisappearScreenFlash : MonoBehaviour {
	//ship to remove from scene when this happens
	public GameObject[] objectsToRemove;
	
	//sound effect to be played as soon as the screenflash happens
	public AudioClip soundEffect;
	//the audiosource to play the source from
	public AudioSource audioPlayer;
	
	void Trigger()
	{
		//flashes the screen black and removes the large ship from view
		iTween.CameraFadeAdd();
		// Fades in from full black over 0.1 seconds, so the removal happens while the screen is
		// dark.
		iTween.CameraFadeFrom(1f, 0.1f);
		
		//toggles off the ships to remove (to the point where they have no effect whatsoever in Update())
		foreach (GameObject remove in objectsToRemove)
		{
			remove.SetActive(false);
		}
		
		//play the sound effect
		if (soundEffect)
		{
			// Needs audioPlayer assigned whenever soundEffect is set.
			audioPlayer.PlayOneShot(soundEffect, GameData.GameState.fxVolume);
		}
	}
}
