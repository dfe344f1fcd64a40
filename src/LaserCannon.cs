/*
 * Runs a weapon that gives a quick particle shot on release, or a charged beam if the button was
 * held long enough. Fire and AltFire both pass button states to fireSequence, which tracks the
 * hold start, the charged flag and the previous state. A release stamps f_LastFired, and that
 * cooldown both blocks new input and, in Update, hides the beam once it ends. Update creates the
 * emitter and line objects lazily, so firing relies on it having run once.
 */
using UnityEngine;
using GameData;
using GameData.Weapons;
using GameData.Damage;

public class LaserCannon : MonoBehaviour, WeaponBehavior
{
	//Sound Clips
	public AudioClip ac_FireSound;
	public AudioClip ac_ChargeSound;
	public AudioClip ac_ChargeFireSound;

	public Transform laserEmitterPrefab;
	public Transform laserLinePrefab;
	public GameObject emitterLocation;
	private GameObject laserEmitter;
	private GameObject laserLine;
	private GameObject go_Owner;

	private int i_BaseDamage = 10;
	private DamageTypeFlags e_DamageType = DamageTypeFlags.LASER;
	
	private DamageReceptorFlags e_DamageReceptor = DamageReceptorFlags.NORMAL;
	
	private bool b_Active = true;

	private bool b_IsCharged;
	private float f_LastFired;
	public float f_CooldownTime = 0.1f;
	private float f_FireStart;
	private WeaponFireState e_PreviousState;
	private bool b_IsShowingLaser;

	//how long before end of sound to trigger charge fulfilled
	private float f_SoundGap = 0.01f;
	
	#region WeaponBehavior implementations
	public GameObject Owner
	{
		get { return go_Owner; }
		set { go_Owner = value; }
	}

	public int BaseDamage
	{
		get { return i_BaseDamage; }
	}

	public DamageTypeFlags DamageType
	{
		get { return e_DamageType;}
	}

	public DamageReceptorFlags DamageReceptor
	{
		get { return e_DamageReceptor; }
	}

	public bool Active
	{
		get { return b_Active; }
		set { b_Active = value; }
	}

	public bool OnCooldown
	{
		get 
		{ 
			return onCooldown();
		}
	}
	
	#endregion
	
	#region unity method overrides
	// Update is called once per frame
	void Update ()
	{
		if (laserEmitter == null)
		{
			laserEmitter = ((Transform)Instantiate(laserEmitterPrefab, Vector3.zero, Quaternion.identity)).gameObject;
		}
		
		if (laserLine == null)
		{
			laserLine = ((Transform)Instantiate(laserLinePrefab, Vector3.zero, Quaternion.identity)).gameObject;
		}

		// Each frame past cooldown hides the beam and clears b_IsShowingLaser, so a charged beam
		// stays visible only for f_CooldownTime after release, which is 0.1 s by default.
		if (!onCooldown())
		{
			resetLaser();
			b_IsShowingLaser = false;
		}
	}
	#endregion

	bool onCooldown()
	{
		// Fired at t = 3.0 with the 0.1 s default, this is true until t reaches 3.1.
		return Time.time - f_LastFired < f_CooldownTime;
	}

	bool weaponCanFire()
	{
		return b_Active && !onCooldown();
	}

	//method to handle all firing sequencing. down, hold, and release
	void fireSequence(WeaponFireState state)
	{
		// While blocked, e_PreviousState is left unchanged.
		if (!weaponCanFire())
			return;

		if (state == WeaponFireState.BUTTONDOWN)
		{
			f_FireStart = Time.time;
			if (ac_ChargeSound)
			{
				audio.PlayOneShot(ac_ChargeSound);
			}
		}

		if (state == WeaponFireState.BUTTONHELD)
		{
			if (e_PreviousState == WeaponFireState.BUTTONUP)
			{
				// A hold that arrives straight after a release is treated as a fresh press, and
				// the inner call records BUTTONDOWN as the previous state.
				fireSequence(WeaponFireState.BUTTONDOWN);
				return;
			}
			//check to see if button has been held long enough for a charged shot; without a charge sound there is none
			if (ac_ChargeSound && Time.time - f_FireStart >= ac_ChargeSound.length - f_SoundGap && !b_IsCharged)
			{
				b_IsCharged = true;
				audio.Play();
			}
		}

		if (state == WeaponFireState.BUTTONUP)
		{
			f_LastFired = Time.time;
			audio.Stop();
			if (b_IsCharged)
			{
				b_IsCharged = false;

				laserLine.transform.position = emitterLocation.transform.position;

				laserLine.transform.rotation = emitterLocation.transform.rotation;

				showLaser();
				if (ac_ChargeFireSound)
				{
					audio.PlayOneShot(ac_ChargeFireSound);
				}
			}
			else {
				// Display Effect.
				laserEmitter.transform.position = emitterLocation.transform.position;
				
				laserEmitter.transform.rotation = emitterLocation.transform.rotation;
				
				laserEmitter.particleEmitter.Emit(1);
				if (ac_FireSound)
				{
					audio.PlayOneShot(ac_FireSound);
				}
			}
		}
		e_PreviousState = state;

	}

	void showLaser()
	{
		if (b_IsShowingLaser) return;

		b_IsShowingLaser = true;
		laserLine.renderer.enabled = true;
	}

	void resetLaser()
	{
		laserLine.renderer.enabled = false;
	}

	#region fire methods
	public void Fire(WeaponFireState state)
	{
		fireSequence(state);
	}

	public void AltFire(WeaponFireState state)
	{
		fireSequence(state);
	}
	#endregion
}
