using UnityEngine;

/// <summary>
/// After Trigger, steps the light intensity on a fixed schedule for 1.8 seconds, turns it off from
/// 1.3 to 1.8, then leaves it on at 3.22.
/// </summary>
public class AngelSpookyFlicker : MonoBehaviour {
	/// <summary>
	/// Zero, so the first step applies right from the Trigger.
	/// </summary>
	private float f_FirstFlicker;
	private float f_SecondFlicker = 0.3f;
	private float f_ThirdFlicker = 0.5f;
	private float f_FourthFlicker = 0.6f;
	private float f_FifthFlicker = 0.7f;
	private float f_SixthFlicker = 1.3f;
	
	private float f_DoneTime = 1.8f;
	
	//to store angel's light for intensity and control
	public Light angelLight;
	
	//control for when the state of this has finished running and triggering
	float f_StateTimer; //start at zero and set it to start time when its started
	bool start;
	bool done;
	
	// Update is called once per frame
	void Update () 
	{
		if(enabled)
		{
			//as long as it is started and not done, keep flickering the light
			if (start && !done)
			{
				// Checks go from the latest threshold down, so the highest threshold passed wins;
				// at 0.65 seconds, for example, the 0.6 step gives 2.5.
				float currentTime = Time.time - f_StateTimer;
				
				//check for timing and dim and enable lights accordingly
				if (currentTime >= f_DoneTime)
				{
					angelLight.intensity = 3.22f;
					angelLight.enabled = true;
					// Done stops further steps, and a later Trigger cannot restart the run.
					done = true;
				}
				else if (currentTime >= f_SixthFlicker)
				{
					angelLight.enabled = false;
				}
				else if (currentTime >= f_FifthFlicker)
				{
					angelLight.intensity = 1.5f;
				}
				else if (currentTime >= f_FourthFlicker)
				{
					angelLight.intensity = 2.5f;
				}
				else if (currentTime >= f_ThirdFlicker)
				{
					angelLight.intensity = 1.0f;
				}
				else if (currentTime >= f_SecondFlicker)
				{
					angelLight.intensity = 3.22f;
				}
				else if (currentTime >= f_FirstFlicker)
				{
					angelLight.intensity = 2.0f;
				}
			}
		}
	}
	
	void Trigger()
	{
		if (enabled)
		{
			//start the flickering process
			start = true;
			// A new Trigger before done restarts the schedule from zero.
			f_StateTimer = Time.time;
		}
	}
}
