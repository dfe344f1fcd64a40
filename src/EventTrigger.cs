using UnityEngine;

/// <summary>
/// Sends triggerName to every target on player entry, when triggerAlways fires it each frame, or on
/// an external Trigger message, bounded by the once, reset and delay rules.
/// </summary>
public class EventTrigger : MonoBehaviour {
	//name of the message we are using (Trigger is for simple collision exits, otherwise the animation event is triggered)
	public string triggerName = "Trigger";
	
	//list of the objects we are targeting
	public GameObject[] targets;
	
	//bool to detemine whether this can only be triggered by the player or not
	public bool playerOnly;
	
	//whether the trigger can be triggered once or not
	public bool triggerOnce = true;
	
	//whether it always triggers or not
	public bool triggerAlways = false;		//true to trigger always
	
	//for the sake of anyone using this script that insists on triggering it during update we may need to...
	//...add a timeout between consecutive triggers to stop the event from being messed up by multiple triggers
	public float triggerDelay = 0f;	//seconds to delay before actually triggering the messages
	/// <summary>
	/// Used only when triggerOnce is false; Update overwrites it with 100 when triggerOnce is true.
	/// </summary>
	public float triggerReset = 0f;	// minimum time between triggers
	/// <summary>
	/// Starting far in the past lets the very first trigger pass the reset check right away.
	/// </summary>
	private float lastTriggered = -10000;	// stores the time that the trigger was last triggered
	
	//to trigger this just once no matter what happens, and not trigger to itself
	private bool canTrigger = false;
	private bool hasTriggered = false;

	void Update () 
	{	
		//making sure it only triggers once by keeping a long reset time
		if (triggerOnce)
			triggerReset = 100f;
		
		//obviously if we are always triggering on update call/frame then we should trigger it always
		if (enabled && (triggerAlways || canTrigger))
			Trigger();
	}
	
	//method to trigger with delay and reset options : and trigger once so it doesnt trigger to itself
	void Trigger() 
	{	
		//only works if script is enabled
        if(enabled)
        {
			//if trigger once and it has already triggered then dont trigger again
			if (triggerOnce && hasTriggered)
				return;
			
			//trigger mechanism through time : essentially checks the time and checks the sequence to trigger when it can
			//cant trigger immediately, wait to get a result, then trigger : is the concept and what happens here
			if (!canTrigger)
			{
				// Arming stamps lastTriggered, so the delay below is measured from arming and the
				// reset spacing from the previous arming.
				if (Time.time - lastTriggered >= triggerReset)
				{
					lastTriggered = Time.time;
					canTrigger = true;
				}
			}

            // While armed, Update calls Trigger each frame, so a delayed send goes out once the delay has passed.
            if (canTrigger)
			{
				//check whether the delay has passed or not and trigger objects after delay
                if(Time.time - lastTriggered >= triggerDelay)
                {
					//bool to make only the first trigger possible
					hasTriggered = true;
					
                    // A null entry in targets throws here and stops the remaining targets from
                    // being messaged.
                    foreach (GameObject target in targets)
                    {
						//if the trigger name is the one message that triggers on simple collision, trigger on collision
						//if not we will want animation events triggered in some cases so lets do that instead
						if (triggerName.Equals("Trigger"))
                        {
							//if this script is supposed to trigger more then once, lets not trigger on itself as it will infinite loop and cause errors
							if (!triggerOnce && target == gameObject)
								continue;
							
							// Skipping itself stops a repeating trigger whose targets include this
							// object from messaging its own Trigger again.
							target.SendMessage(triggerName);
                        }
						else
						{
                        	target.SendMessage(triggerName);
						}
                    }
					
					canTrigger = false;
                }
                
            }
			
        }
    }


    void OnTriggerEnter(Collider other) 
    {
        if(enabled)
        {
			// With playerOnly set, only colliders on objects tagged "Player" count.
			if (playerOnly && other.gameObject.tag != "Player") return;
			Trigger();
        }
    }
	
}
