/*
 * Launches stages from the hangar in two ways. The Confirm button sends Trigger to the ship for
 * currentStage. The mouse outlines whatever the cursor ray hits within 100 units by switching its
 * materials' shaders, and a click sends Trigger to that object. All input is ignored while a
 * hangar transition runs or the state is not PLAYING, and because the launch scripts raise the
 * transition flag, a launch is not triggered twice.
 */
using UnityEngine;

public class SelectStage : MonoBehaviour
{

    public GameObject fleetShip;
    public GameObject graveyardShip;
    public GameObject astFieldShip;
    public GameObject tutorialShip;

    /// <summary>
    /// The currently outlined object, remembered so its shaders can be restored when the cursor
    /// moves away.
    /// </summary>
    private GameObject highlight;

    // Update is called once per frame
    void Update()
    {
        if (HangerData.LevelState.inStageTransition || GameData.GameState.status != GameData.GameState.State.PLAYING)
        {
            return;
        }

        if (Input.GetButtonDown("Confirm"))
        {
            switch (HangerData.LevelState.currentStage)
            {
                case HangerData.LevelState.Stages.FLEET:
                    {
                        fleetShip.SendMessage("Trigger");
                        break;
                    }
                case HangerData.LevelState.Stages.GRAVEYARD:
                    {
                        graveyardShip.SendMessage("Trigger");
                        break;
                    }
                case HangerData.LevelState.Stages.TUTORIAL:
                    {
                        tutorialShip.SendMessage("Trigger");
                        break;
                    }
                // UNKNOWN and any other value launch the asteroid-field ship.
                default:
                    {
                        astFieldShip.SendMessage("Trigger");
                        break;
                    }
            }

        }

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Only colliders within 100 units of the camera are picked.
        if (Physics.Raycast(ray, out hit, 100.0f))
        {
            // Restore highlight to normal
            if (highlight != null && highlight != hit.transform.gameObject)
            {
                foreach (Material m in highlight.renderer.materials)
                {
                    m.shader = Shader.Find("Diffuse");
                }
            }

            // Highlight
            highlight = hit.transform.gameObject;
            foreach (Material m in highlight.renderer.materials)
            {
                m.shader = Shader.Find("Outlined/Silhouetted Diffuse");
            }

            // Shaders are reset before Trigger so the launched object is not left outlined.
            if (Input.GetMouseButtonDown(0))
            {
                foreach (Material m in highlight.renderer.materials)
                {
                    m.shader = Shader.Find("Diffuse");
                }
                highlight.SendMessage("Trigger");
            }
        }
        else if (highlight != null)
        {
            // With the cursor over nothing, the outline is removed, but highlight keeps its
            // reference.
            foreach (Material m in highlight.renderer.materials)
            {
                m.shader = Shader.Find("Diffuse");
            }
        }
    }
}
