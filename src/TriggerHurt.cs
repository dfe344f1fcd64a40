/*
 * Sends ApplyDamage with a laser-typed DamageInfo to colliders entering or staying in this
 * trigger, depending on damageApplication, no more often than once per resetTime.
 */
using UnityEngine;

public class TriggerHurt : MonoBehaviour {

	public enum DamageApplication {
		ON_ENTER,
		ON_STAY
	}

	public float damage;

	public DamageApplication damageApplication;

	public float resetTime = .5f;
	/// <summary>
	/// Starting far in the past lets the first contact hit at once; the single timestamp is shared
	/// by all colliders, so one hit delays the next hit on any of them.
	/// </summary>
	private float lastHitTime = -10000.0f;
	
	void OnTriggerEnter(Collider other) {
		if (damageApplication == DamageApplication.ON_ENTER && (Time.time - lastHitTime) >= resetTime) {
			GameData.Damage.DamageInfo dInfo = new GameData.Damage.DamageInfo(this.damage, this.gameObject, other.gameObject, GameData.Damage.DamageReceptorFlags.NORMAL, GameData.Damage.DamageTypeFlags.LASER);
			// Objects without an ApplyDamage handler are ignored instead of raising an error.
			other.gameObject.SendMessage("ApplyDamage", dInfo, SendMessageOptions.DontRequireReceiver);
			lastHitTime = Time.time;
		}
	}
	
	void OnTriggerStay(Collider other) {
		if (damageApplication == DamageApplication.ON_STAY && (Time.time - lastHitTime) >= resetTime) {
			GameData.Damage.DamageInfo dInfo = new GameData.Damage.DamageInfo(this.damage, this.gameObject, other.gameObject, GameData.Damage.DamageReceptorFlags.NORMAL, GameData.Damage.DamageTypeFlags.LASER);
			other.gameObject.SendMessage("ApplyDamage", dInfo, SendMessageOptions.DontRequireReceiver);

			lastHitTime = Time.time;
		}
	}
}
