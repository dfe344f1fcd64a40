/*
 * Starts the tutorial when Trigger arrives. The Tutorial scene loads in the background while the
 * ship turns, rises and leaves along named paths. The scene is allowed to activate once the camera
 * fade completes.
 */
using UnityEngine;

public class TutorialSelect : MonoBehaviour {

	public AudioClip takeoff_sound;
	public AudioClip takeoff_start;

	AsyncOperation async;

	// Use this for initialization
	void Start () {
		iTween.Init(gameObject);
	}
	
	void Trigger() {
		HangerData.LevelState.inStageTransition = true;

		Hover hover = gameObject.GetComponent<Hover>();
		hover.enabled = false;

		async = Application.LoadLevelAsync("Tutorial");
		// Activation is held back until TriggerStage, so the scene does not switch before the
		// fade.
		async.allowSceneActivation = false;

		AudioSource.PlayClipAtPoint(takeoff_start, Camera.main.transform.position, GameData.GameState.fxVolume);

		iTween.CameraFadeAdd();
		// The fade starts after 6 seconds and lasts 2, so TriggerStage runs about 8 seconds after
		// Trigger.
		iTween.CameraFadeTo( iTween.Hash("amount", 1.0f, "time", 2.0f, "delay", 6.0f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "TriggerStage") );

		iTween.RotateTo( gameObject, iTween.Hash("rotation", new Vector3(270,180,0), "time", 3.0f, "delay", 1.0f, "easetype", iTween.EaseType.linear) );

		iTween.MoveTo( gameObject, iTween.Hash("path", iTweenPath.GetPath("TutorialShipRise"), "time", 7.0f, "easetype", iTween.EaseType.easeOutQuad) );
		// This path starts at 6 seconds, during the last second of the 7-second rise, and its
		// start sends TriggerTakeoffSound.
		iTween.MoveTo( gameObject, iTween.Hash("path", iTweenPath.GetPath("TutorialShipLeave"), "time", 6.0f, "delay", 6.0f, "onstarttarget", gameObject, "onstart", "TriggerTakeoffSound") );
		
	}

	void TriggerStage() {
		async.allowSceneActivation = true;
	}

	void TriggerTakeoffSound() {
		if (takeoff_sound) {
			// The object's own looping audio is stopped before the takeoff clip plays at the
			// camera.
			audio.loop = false;
			audio.Stop();
			AudioSource.PlayClipAtPoint(takeoff_sound, Camera.main.transform.position, GameData.GameState.fxVolume);
		}
	}
}
