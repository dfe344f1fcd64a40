/*
 * Tracks health and shields. ApplyDamage, sent by ShipPhysics on collision, subtracts damage
 * according to the receptor flags, and Update regrows shields once no hit has landed for the
 * delay. LateUpdate flips the shields-active flag on transitions. When health reaches zero, Die is
 * broadcast to the whole object so other components stop; this component then plays the death
 * sound, spawns the explosion, destroys the listed objects and, for the Player tag, sets GAMEOVER.
 */
using UnityEngine;

using GameData;
using GameData.Damage;

public class PlayerStatus : MonoBehaviour {
	public float f_MaxHealth = 100f;
	public float f_MaxShields = 100f;
	public float f_Health = 100f;
	public float f_Shields = 100f;
	
	public float f_ShieldRegenDelay = 5f;
	public float f_ShieldRegenRate = 5f;
	public bool b_RegenShields = true;
	
	public GameObject[] deleteOnDeath;
	public GameObject explosion;
	public GameObject explosionSFXPlayer;

	public AudioClip ac_CollisionNoShields;
	public AudioClip ac_CollisionShields;
	public AudioClip ac_PlayerDeath;
	public AudioClip ac_ShieldsDown;
	public AudioClip ac_ShieldsUp;
	
	/// <summary>
	/// Starts at 0, so regeneration runs from the time given by the delay even with no hit yet.
	/// </summary>
	private float f_LastHitTime; // Time that last successful hit occurred
	private float f_LastHitSoundTime = 0; // Time that last hit sound was played
	private float f_HitSoundResetTimer = 0.2f; // Hit sound timer resets after this much time (need to do this in order to combine health and shield hit sounds)

	private bool b_ShieldsActive = true;
	private bool b_IsAlive = true;
	/// <summary>
	/// Starts true so regeneration before any hit plays no sound. Update clears it whenever
	/// regeneration is blocked, so the next regeneration pass plays ShieldsUp once.
	/// </summary>
	private bool b_Regenerating = true;

	public bool ShieldsActive {
		get {
			return b_ShieldsActive;
		}
	}

	// Update is called once per frame
	void Update () {
		// Only regen shields if they can be regenerated
		if(this.enabled) {
			// For example, with a hit at 10 s, delay 5 and rate 5, shields gain 5 per second from
			// 15 s, capped at f_MaxShields by AddShields.
			if(b_RegenShields && Time.time-f_LastHitTime >= f_ShieldRegenDelay && b_IsAlive ) {
				AddShields(f_ShieldRegenRate*Time.deltaTime);
				if(ac_ShieldsUp != null && !b_Regenerating && f_LastHitTime > 0) {
					audio.PlayOneShot(ac_ShieldsUp);
					b_Regenerating = true;
				}
			} else {
				b_Regenerating = false;
			}
		}
	}

	void LateUpdate () {
		if(this.enabled) {
			// Plays the shields-down sound once per drop; the flag resets only when shields climb
			// above zero again.
			if(f_Shields <= 0 && b_ShieldsActive) {
				b_ShieldsActive = false;
				if(ac_ShieldsDown != null) {
					audio.PlayOneShot(ac_ShieldsDown);
				}
			}
			if(f_Shields > 0 && !b_ShieldsActive) {
				b_ShieldsActive = true;
				
			}
		}
	}

	void ApplyDamage(DamageInfo info) {
		if(this.enabled) {
			if(!b_IsAlive) return;
			float damage = info.Damage;
			DamageReceptorFlags receptorFlags = info.ReceptorFlags;
			
			f_LastHitTime = Time.time;
			
			// The flags are tested separately, so a value with both HEALTH and SHIELDS takes the
			// damage from both; only an exact NORMAL takes the spill-over path.
			if((receptorFlags & DamageReceptorFlags.HEALTH) == DamageReceptorFlags.HEALTH) {
				f_Health -= damage;
				if(ac_CollisionNoShields != null && Time.time-f_LastHitSoundTime >= f_HitSoundResetTimer) {
					audio.PlayOneShot(ac_CollisionNoShields);
					f_LastHitSoundTime = Time.time;
				}
			}
			
			if((receptorFlags & DamageReceptorFlags.SHIELDS) == DamageReceptorFlags.SHIELDS) {
				f_Shields -= damage;
				if(ac_CollisionShields != null && Time.time-f_LastHitSoundTime >= f_HitSoundResetTimer) {
					audio.PlayOneShot(ac_CollisionShields);
					f_LastHitSoundTime = Time.time;
				}
			}
			
			if(receptorFlags == DamageReceptorFlags.NORMAL) {
				f_Shields -= damage;
				// Overflow spills into health: with shields 4 and damage 10, shields become -6,
				// health loses 6, and shields are clamped to 0 below.
				if(f_Shields < 0) {
					f_Health += f_Shields;
					if(ac_CollisionNoShields != null && Time.time-f_LastHitSoundTime >= f_HitSoundResetTimer) {
						audio.PlayOneShot(ac_CollisionNoShields);
						f_LastHitSoundTime = Time.time;
					}
				} else {
					if(ac_CollisionShields != null && Time.time-f_LastHitSoundTime >= f_HitSoundResetTimer) {
						audio.PlayOneShot(ac_CollisionShields);
						f_LastHitSoundTime = Time.time;
					}
				}
			}
			
			if(f_Shields <= 0) {
				f_Shields = 0;
			}
			
			if(f_Health <= 0) {
				f_Health = 0;
				if(b_IsAlive) {
					// The broadcast also reaches this component's Die, which clears b_IsAlive, so
					// the direct call that follows does nothing.
					gameObject.BroadcastMessage("Die");
					Die();
				}
			}
		}
	}

	public void AddHealth(float health) {
		if(this.enabled && b_IsAlive) {
			// Mathf.Abs makes negative amounts add too, so this never lowers health.
			f_Health += Mathf.Abs(health);
			if(f_Health > f_MaxHealth) {
				f_Health = f_MaxHealth;
			}
		}
	}

	public void AddShields(float shields) {
		if(this.enabled && b_IsAlive) {
			f_Shields += Mathf.Abs(shields);
			if(f_Shields > f_MaxShields) {
				f_Shields = f_MaxShields;
			}
		}
	}

	public void Die() {
		if(this.enabled && b_IsAlive) {
			b_IsAlive = false;
			
			// Play death sound effect if it exists
			if(ac_PlayerDeath != null) {
				// Stops this object's source, then plays the death clip on explosionSFXPlayer or,
				// failing that, on a temporary source at the ship's position.
				audio.Stop();
				if(explosionSFXPlayer != null) {
					explosionSFXPlayer.audio.PlayOneShot(ac_PlayerDeath,GameState.fxVolume);
				} else {
					AudioSource.PlayClipAtPoint(ac_PlayerDeath,transform.position,GameState.fxVolume);
				}
			}

			// Spawn death explosion
			if(explosion) {
				Vector3 pos = transform.position;
				// The explosion spawns 5 units below the ship.
				pos.y -= 5;
				GameObject expObject = Instantiate(explosion,pos,Quaternion.identity) as GameObject;

				if(gameObject.tag == "Player" && expObject != null) {
					// For the player, the explosion and all its descendants move to the UI
					// Indicator layer.
					int layer = LayerMask.NameToLayer("UI Indicator");
					expObject.layer = layer;
					changeChildrenLayer(expObject.transform, layer);
				}

				// deleteOnDeath objects are destroyed only when an explosion prefab is set.
				foreach(GameObject obj in deleteOnDeath) {
					Destroy(obj);
				}
			}
			
			if(gameObject.tag == "Player") {
				// FirstPersonCamera turns this GAMEOVER into LOSE two seconds later.
				GameState.status = GameState.State.GAMEOVER;
			}
		}
	}

	/// <summary>
	/// Walks every descendant depth-first and sets its layer; the caller sets the root's layer
	/// itself.
	/// </summary>
	private void changeChildrenLayer (Transform t, int layer) {
		foreach(Transform child in t) {
			if(child != t) {
				child.gameObject.layer = layer;
				changeChildrenLayer(child,layer);
			}
		}
	}
}
