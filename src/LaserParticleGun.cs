/*
 * Plays the laser particle systems on Fire, then, after f_LaserChargeTime, sweeps a damage trigger
 * forward along local z until f_LaserLiveTime after firing. The audio plays once as the sweep
 * starts. Afterwards the trigger returns to its start position with its collider off.
 */
using UnityEngine;
using GameData.Damage;
using GameData;

public class LaserParticleGun : MonoBehaviour {
    public ParticleSystem[] laserParticles;
    public float f_Speed = 1000;
    public float f_LaserLiveTime = 5;
    public float f_LaserExpandTime = 1;
    public float f_LaserChargeTime = 2;
    public GameObject damageTrigger;
	public GameObject owner;

    /// <summary>
    /// At -100 the elapsed time already exceeds the live time, so before the first Fire each Update
    /// keeps the trigger parked with its collider off.
    /// </summary>
    private float f_LastFired = -100;
    private bool b_TriggerSound = false;
    private bool b_Fired = false;
    public float f_DamageTriggerScale = 1000;
    private Vector3 origDamageTriggerPos;

    public DamageTypeFlags damage_type;
    public DamageReceptorFlags damage_receptor;

    void Start()
    {
        if (damageTrigger)
        {
            origDamageTriggerPos = damageTrigger.transform.localPosition;
        }
    }

	// Update is called once per frame
	void Update () {

        if (enabled && Time.time - f_LastFired >= f_LaserChargeTime)
        {
            // Trigger sound.
            if (b_TriggerSound && audio)
            {
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
                b_TriggerSound = false;
            }

            if (damageTrigger) {
                if (Time.time - f_LastFired <= f_LaserLiveTime)
                {
                    Vector3 currentPos = origDamageTriggerPos;
                    // Live time counts from the moment of firing, so with live 5 and charge 2 the
                    // sweep runs for diff 0 to 3.
                    float diff = Time.time - (f_LastFired + f_LaserChargeTime);

                    damageTrigger.collider.enabled = true;

                    // Move it forward.
                    if (diff <= f_LaserExpandTime)
                    {
                        // With speed 1000, expand 1 and scale 1000, diff 0.5 gives a z offset of
                        // 250 and a z scale of 501. Diff 2 gives 500 + 1000 = 1500, and the scale
                        // stays at its last expand-phase value.
                        currentPos.z += diff * f_Speed * 0.5f;

                        damageTrigger.transform.localScale = new Vector3(1, 1, 1) + new Vector3(0, 0, 1) * diff * f_DamageTriggerScale;
                    }

                    else {
                        currentPos.z += (f_LaserExpandTime) * f_Speed * 0.5f;
                        currentPos.z += (diff - f_LaserExpandTime) * f_Speed;
                    }

                    damageTrigger.transform.localPosition = currentPos;
                }

                else
                {
                    // Turn it off.
                    damageTrigger.transform.localPosition = origDamageTriggerPos;
                    damageTrigger.collider.enabled = false;
                }
            }
        }

        
	}

    void Fire() {
        foreach (ParticleSystem l in laserParticles)
        {
            l.Play();
        }

        f_LastFired = Time.time;
        b_TriggerSound = true;
    }
}
