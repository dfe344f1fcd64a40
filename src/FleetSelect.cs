/*
 * Runs the same takeoff sequence as the other launch scripts, but for the "Fleet" scene. Here the
 * ship object itself is turned to (270, 180, 0) and moved along the "FleetShipRise" and
 * "FleetShipLeave" paths. When the 8 s fade to black completes, TriggerStage lets the preloaded
 * scene activate. Trigger must run before TriggerStage, because only Trigger assigns async.
 */
using UnityEngine;

public class FleetSelect : MonoBehaviour {

    public AudioClip takeoff_sound;
    public AudioClip takeoff_start;

    private AsyncOperation async;

	void Start()
    {
        iTween.Init(this.gameObject);
    }

    void Trigger()
    {
        HangerData.LevelState.inStageTransition = true;

        Hover hover = this.gameObject.GetComponent<Hover>();
        hover.enabled = false;

        async = Application.LoadLevelAsync("Fleet");
        // Activation is deferred so the new scene only replaces the hangar once the screen is
        // black.
        async.allowSceneActivation = false;
        AudioSource.PlayClipAtPoint(takeoff_start, Camera.main.transform.position, GameData.GameState.fxVolume);

        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 2f, "delay", 6f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "TriggerStage"));
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(270,180,0), "time", 3f, "delay", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(this.gameObject, iTween.Hash("path", iTweenPath.GetPath("FleetShipRise"), "time", 7f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(this.gameObject, iTween.Hash("path", iTweenPath.GetPath("FleetShipLeave"), "time", 6f, "delay", 6f, "onstarttarget", this.gameObject, "onstart", "TriggerTakeoffSound"));
    }

    void TriggerStage()
    {
        async.allowSceneActivation = true;
    }

    void TriggerTakeoffSound()
    {
        if (takeoff_sound)
        {
            // This object's own looping audio is stopped before the takeoff clip plays at the
            // camera position.
            audio.loop = false;
            audio.Stop();
            AudioSource.PlayClipAtPoint(takeoff_sound, Camera.main.transform.position, GameData.GameState.fxVolume);
        }
    }
}
