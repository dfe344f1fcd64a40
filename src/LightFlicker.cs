/*
 * Makes a light alternate between stable stretches and flicker bursts. A stable stretch keeps it
 * lit for a random minStableTime to maxStableTime seconds. A burst is flicksBeforeStable toggles
 * spaced minFlickerTime to maxFlickerTime apart. Update drives both phases from nextUnstableTime,
 * nextFlick and numFlicks.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour { 
	
	private float nextFlick;
	private int numFlicks;
    private float nextUnstableTime;
    public float minFlickerTime = 0.1f;
    public float maxFlickerTime = 0.2f;
    public float minStableTime = 1;
    public float maxStableTime = 3;
    public int flicksBeforeStable = 4;

    private bool stable = true;

    void Start()
    {
        nextUnstableTime = Time.time + Random.Range(minStableTime, maxStableTime);
    }

    void Update()
    {
        if (enabled)
        {
            // Re-lighting on every stable frame means a burst with an odd toggle count does not
            // leave the light off.
            if (stable)
            {
                light.enabled = true;
                numFlicks = 0;
            }

            if (Time.time >= nextUnstableTime && stable)
            {
                stable = false;
                nextFlick = Time.time + Random.Range(minFlickerTime, maxFlickerTime);
            }

            if (Time.time >= nextFlick && !stable)
            {
                light.enabled = !light.enabled;
                nextFlick = Time.time + Random.Range(minFlickerTime, maxFlickerTime);
                numFlicks++;
            }
            // With the default 4 flicks, the light goes off, on, off, on before the next stable
            // period is scheduled.
            if (numFlicks >= flicksBeforeStable)
            {
                stable = true;
                nextUnstableTime = Time.time + Random.Range(minStableTime, maxStableTime);
            }
        }
    }
}
