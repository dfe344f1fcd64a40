/*
 * Plays sound once through soundPlayer at the effects volume on TriggerSound, when both are
 * assigned.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour {

	public AudioClip sound;
	public AudioSource soundPlayer;

	void TriggerSound() {
		if (soundPlayer && sound) {
			soundPlayer.PlayOneShot(sound, GameData.GameState.fxVolume);
		}
	}
}
