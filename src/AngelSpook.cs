using UnityEngine;

/// <summary>
/// On Trigger, shows the enableWhileActive objects and hides the disableWhileActive ones for
/// appearTime seconds, then swaps them back.
/// </summary>
public class AngelSpook : MonoBehaviour {
	//gameobjects to enable while the scene shown and to disable while the scene is active
	public GameObject[] enableWhileActive;
	public GameObject[] disableWhileActive;
	
	//control for time active and length of time to be shown for
	float timeAppeared;
	//helps ensure disable while active wont trigger until its active, false to default since this runs on update
	bool appeared;
	/// <summary>
	/// Seconds the objects stay shown after each Trigger; a new Trigger restarts the count.
	/// </summary>
	public float appearTime = 1;
	
	// Use this for initialization
	void Start () 
	{
		//disable all scene related objects
		foreach (GameObject toEnable in enableWhileActive)
		{
			// Start hides only the shown set; the other set is left in its scene state until a
			// Trigger.
			toEnable.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		//once it has appeared and the appearance time is up, reset the objects
		if (Time.time - timeAppeared >= appearTime && appeared)
		{
			//deactivate all objects
			foreach (GameObject toEnable in enableWhileActive)
			{
				toEnable.SetActive(false);
			}
			
			//activate all objects that may need re-enabling
			foreach (GameObject toDisable in disableWhileActive)
			{
				toDisable.SetActive(true);
			}
			
			// Clearing this stops the swap back from being repeated every frame.
			appeared = false;
		}
	}
	
	//trigger from outside to make this scene event happen
	void Trigger()
	{
		//enable all objects needed for visual effect
		foreach (GameObject toEnable in enableWhileActive)
		{
			toEnable.SetActive(true);
		}
		//disable all objects that could interfere
		foreach (GameObject toDisable in disableWhileActive)
		{
			toDisable.SetActive(false);
		}
		
		//set all needed time and appearance variables
		timeAppeared = Time.time;
		appeared = true;
	}
}
