/*
 * Each frame sets this object's AudioSource volume to the shared effects volume, when one is
 * attached.
 */
using UnityEngine;

public class fxVolumeAdjust : MonoBehaviour {

	void Update() {
		if (audio != null) {
			audio.volume = GameData.GameState.fxVolume;
		}
	}
}
