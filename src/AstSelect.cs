/*
 * Launches the asteroid-field stage from the hangar. Trigger starts loading the "AstField" scene
 * in the background with activation held back, then plays a takeoff on the parent object (turn,
 * rise, leave) while the camera fades to black. When the fade completes, iTween calls
 * TriggerStage, which releases the loaded scene. The start of the leave path calls
 * TriggerTakeoffSound. TriggerStage depends on Trigger having run first, since only Trigger
 * assigns async.
 */
using UnityEngine;

public class AstSelect : MonoBehaviour
{
    public AudioClip takeoff_sound;
    public AudioClip takeoff_start;

    private AsyncOperation async;

    void Start()
    {
        iTween.Init(this.gameObject);
    }

    void Trigger()
    {
        // Raising the transition flag makes SelectStage and HangerNavigation ignore further input
        // while the ship departs.
        HangerData.LevelState.inStageTransition = true;

        Hover hover = this.gameObject.GetComponent<Hover>();
        hover.enabled = false;

        async = Application.LoadLevelAsync("AstField");
        // Holding activation back keeps the hangar on screen until the fade ends at 8 s (6 s delay
        // plus 2 s fade).
        async.allowSceneActivation = false;
        AudioSource.PlayClipAtPoint(takeoff_start, Camera.main.transform.position, GameData.GameState.fxVolume);

        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 2f, "delay", 6f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "TriggerStage"));
        iTween.RotateTo(this.transform.parent.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 0), "time", 3f, "delay", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(this.transform.parent.gameObject, iTween.Hash("path", iTweenPath.GetPath("AstFieldShipRise"), "time", 7f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(this.transform.parent.gameObject, iTween.Hash("path", iTweenPath.GetPath("AstFieldShipLeave"), "time", 6f, "delay", 6f, "onstarttarget", this.gameObject, "onstart", "TriggerTakeoffSound"));
    }

    void TriggerStage()
    {
        async.allowSceneActivation = true;
    }

    void TriggerTakeoffSound()
    {
        if (takeoff_sound)
        {
            // The parent's looping engine sound is stopped so the one-shot takeoff clip plays on
            // its own at the camera.
            this.transform.parent.audio.loop = false;
            this.transform.parent.audio.Stop();
            AudioSource.PlayClipAtPoint(takeoff_sound, Camera.main.transform.position, GameData.GameState.fxVolume);
        }
    }

}
