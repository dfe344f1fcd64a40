/*
 * Ends the Graveyard race clock. The first frame the state is GAMEOVER or WIN, it sends Trigger to
 * the timer object once. On a win, SaveTime compares the recorded time with the stored best and
 * flags "A new record!" when it replaces it.
 */
using UnityEngine;

public class GraveyardTimerManager : MonoBehaviour {

	public GUISkin gSkin;
    public GameObject timer;

    /// <summary>
    /// stopTimer makes the end-of-race handling run only once.
    /// </summary>
    bool stopTimer;
    bool newRecord;

    void Update()
    {
        if (enabled)
        {
            if (GameData.GameState.status == GameData.GameState.State.GAMEOVER || GameData.GameState.status == GameData.GameState.State.WIN)
            {
                if (!stopTimer)
                {
                    timer.SendMessage("Trigger");

                    if (GameData.GameState.status == GameData.GameState.State.WIN)
                    {
                        SaveTime();
                    }

                    stopTimer = true;
                }
            }
        }
    }

    void OnGUI()
    {
        if (gSkin != null)
        {
            GUI.skin = gSkin;
        }

        if(newRecord)
        {
            GUI.Label(new Rect(Screen.width / 2 - 100, 70, 200, 40), "A new record!", "LoadText");
        }
    }

    void SaveTime()
    {
        Timer t = timer.GetComponent<Timer>();
        // A first completion always counts as a record, whatever the stored best holds. Otherwise
        // a lower time wins: for example, 95 s replaces a best of 102 s.
        if (t.timeRecorded < GameData.GameState.bestGraveyardTime || !GameData.GameState.graveyardCompleted)
        {
            GameData.GameState.bestGraveyardTime = t.timeRecorded;
            GameData.GameState.graveyardCompleted = true;

            newRecord = true;
        }
        GameData.GameState.graveyardCompleted = true;

        // Save is sent to the scripts on this same GameObject after the state has been updated.
        gameObject.SendMessage("Save");
    }
}
