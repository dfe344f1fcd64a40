/*
 * Moves the hangar camera between four stage viewpoints arranged in a ring. Left or right input
 * picks the neighbouring stage, moves the camera along a named path, and sets currentStage to the
 * destination at once. StartTransition raises inStageTransition when the path tween begins. When
 * the path ends, iTween calls UpdateView, which moves the camera to the stored viewpoint for
 * currentStage and clears the flag. A click or another move during a transition stops all tweens
 * and settles on the target view over one second.
 */
using UnityEngine;

public class HangerNavigation : MonoBehaviour
{
    /// <summary>
    /// Each pair is a camera position and Euler rotation for one stage, matched in UpdateView: red
    /// for TUTORIAL, blue for GRAVEYARD, yellow for FLEET and green for UNKNOWN.
    /// </summary>
    public Vector3 redCamLoc = new Vector3(8.5f, 11.5f, 73.0f);
    public Vector3 redCamRot = new Vector3(15.0f, 0, 0);

    public Vector3 blueCamLoc = new Vector3(42f, 11.5f, 39f);
    public Vector3 blueCamRot = new Vector3(15.0f, 90f, 0);

    public Vector3 yellowCamLoc = new Vector3(8.5f, 11.5f, 5f);
    public Vector3 yellowCamRot = new Vector3(15.0f, 180f, 0);

    public Vector3 greenCamLoc = new Vector3(-25.5f, 11.5f, 39f);
    public Vector3 greenCamRot = new Vector3(15.0f, 270f, 0);

    // Use this for initialization
    void Start()
    {
        // Zero times place the camera on the current stage's view at once and clear the initial
        // transition flag.
        UpdateView(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isLoadingLevel)
        {
            return;
        }

        if (GameData.GameState.status != GameData.GameState.State.PLAYING)
        {
            return;
        }

        // GetButtonDown fires once per press; the sign of the axis then picks the side, with zero
        // counted as right.
        if (Input.GetButtonDown("Horizontal"))
        {
            if (Input.GetAxis("Horizontal") < 0)
            {
                TriggerMove(HangerData.MoveDirection.LEFT);
            }
            else
            {
                TriggerMove(HangerData.MoveDirection.RIGHT);
            }
        }

        // A click during a transition skips the rest of the move, because currentStage already
        // names the destination.
        if (HangerData.LevelState.inStageTransition && Input.GetMouseButtonDown(0))
        {
            iTween.Stop();
            UpdateView(1, 1);
        }
    }

    /// <summary>
    /// Takes one value so that a single parameter fits, like the 1 that TriggerMove's tweens pass
    /// as oncompleteparams. The position then moves with zero time.
    /// </summary>
    void UpdateView(float rotTime = 0)
    {
        UpdateView(rotTime, 0);
    }

    void UpdateView(float rotTime = 0, float moveTime = 0)
    {
        Vector3 newLocation = Vector3.zero;
        Vector3 newRotation = Vector3.zero;

        // All four Stages values are covered; any other value leaves both vectors at Vector3.zero.
        switch (HangerData.LevelState.currentStage)
        {
            case HangerData.LevelState.Stages.TUTORIAL:
                {
                    newLocation = redCamLoc;
                    newRotation = redCamRot;
                    break;
                }
            case HangerData.LevelState.Stages.GRAVEYARD:
                {
                    newLocation = blueCamLoc;
                    newRotation = blueCamRot;
                    break;
                }
            case HangerData.LevelState.Stages.FLEET:
                {
                    newLocation = yellowCamLoc;
                    newRotation = yellowCamRot;
                    break;
                }
            case HangerData.LevelState.Stages.UNKNOWN:
                {
                    newLocation = greenCamLoc;
                    newRotation = greenCamRot;
                    break;
                }
        }

        iTween.MoveTo(this.gameObject, newLocation, moveTime);
        iTween.RotateTo(this.gameObject, newRotation, rotTime);

        // The flag is cleared as soon as the view is chosen, so input is accepted again even while
        // these tweens are still running.
        EndTransition();

    }

    void StartTransition()
    {
        HangerData.LevelState.inStageTransition = true;
    }

    void EndTransition()
    {
        HangerData.LevelState.inStageTransition = false;
    }

    void TriggerMove(HangerData.MoveDirection dir)
    {
        // A move requested mid-transition does not chain; it finishes the current transition
        // instead.
        if (HangerData.LevelState.inStageTransition)
        {
            iTween.Stop();
            UpdateView(1, 1);
            return;
        }
        Vector3[] moveLeft;
        Vector3[] moveRight;
        HangerData.LevelState.Stages newLeftTarget;
        HangerData.LevelState.Stages newRightTarget;
        // Going right, the ring runs TUTORIAL, GRAVEYARD, FLEET, UNKNOWN and back to TUTORIAL.
        // Each path is drawn in the rightward direction, so going left reverses the previous
        // edge's path. For example, left from GRAVEYARD reverses "Red2Blue" back to TUTORIAL.
        switch (HangerData.LevelState.currentStage)
        {
            case HangerData.LevelState.Stages.TUTORIAL:
                {
                    moveLeft = iTweenPath.GetPathReversed("Green2Red");
                    newLeftTarget = HangerData.LevelState.Stages.UNKNOWN;
                    moveRight = iTweenPath.GetPath("Red2Blue");
                    newRightTarget = HangerData.LevelState.Stages.GRAVEYARD;
                    break;
                }
            case HangerData.LevelState.Stages.GRAVEYARD:
                {
                    moveLeft = iTweenPath.GetPathReversed("Red2Blue");
                    newLeftTarget = HangerData.LevelState.Stages.TUTORIAL;
                    moveRight = iTweenPath.GetPath("Blue2Yellow");
                    newRightTarget = HangerData.LevelState.Stages.FLEET;
                    break;
                }
            case HangerData.LevelState.Stages.FLEET:
                {
                    moveLeft = iTweenPath.GetPathReversed("Blue2Yellow");
                    newLeftTarget = HangerData.LevelState.Stages.GRAVEYARD;
                    moveRight = iTweenPath.GetPath("Yellow2Green");
                    newRightTarget = HangerData.LevelState.Stages.UNKNOWN;
                    break;
                }
            // Covers UNKNOWN and any value outside the enum.
            default:
                {
                    moveLeft = iTweenPath.GetPathReversed("Yellow2Green");
                    newLeftTarget = HangerData.LevelState.Stages.FLEET;
                    moveRight = iTweenPath.GetPath("Green2Red");
                    newRightTarget = HangerData.LevelState.Stages.TUTORIAL;
                    break;
                }
        }


        if (dir == HangerData.MoveDirection.LEFT)
        {
            // The flag is raised by onstart when the tween begins, not here; UpdateView clears it
            // when the path completes.
            iTween.MoveTo(gameObject, iTween.Hash("path", moveLeft, "time", 2f, "orienttopath", true, "looktime", 3f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "UpdateView", "oncompleteparams", 1f, "onstarttarget", this.gameObject, "onstart", "StartTransition"));
            HangerData.LevelState.currentStage = newLeftTarget; // This sets the current state to the left target so that it can represent the value the camera currently points at when we give a state-less command.
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("path", moveRight, "time", 2f, "orienttopath", true, "looktime", 3f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "UpdateView", "oncompleteparams", 1f, "onstarttarget", this.gameObject, "onstart", "StartTransition"));
            HangerData.LevelState.currentStage = newRightTarget;    // This sets the current state to the right target so that it can represent the value the camera currently points at when we give a state-less command.
        }
    }
}
