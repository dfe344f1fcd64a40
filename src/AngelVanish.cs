using UnityEngine;

/// <summary>
/// After Trigger, waits until angelLight is disabled, for example by the flicker's off step, then
/// hides the angel's renderer once.
/// </summary>
public class AngelVanish : MonoBehaviour {
	//for a reference to the angel so we can switch off its renderer to make it disappear
	public GameObject angel;
	public Light angelLight;
	
	//control to know whether triggered
	bool triggered;
	bool done;
	
	// Update is called once per frame
	void Update () 
	{
		//wait until the light is turned off before hiding the angel
		if(enabled)
		{
			//begin the process by checking whether its been triggered
			if (triggered && !done)
			{
				//then check whether the light is off or not and perform the actions accordingly
				if (!angelLight.enabled)
				{
					// Only the renderer is hidden; colliders and scripts on the angel stay active.
					angel.renderer.enabled = false;
					done = true;
				}
			}
		}
	}
	
	void Trigger()
	{
		if (enabled)
			triggered = true;
	}
}
