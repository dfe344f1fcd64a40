/*
 * Spawns a copy of t_LaserPrefab at this transform every f_FireDelay seconds while enabled. It
 * configures the copy's CustomProjectile with this gun's speed, range, damage and owner and a
 * LASER damage type, and sizes its collider radius and trail width from f_Radius.
 */
using UnityEngine;
using GameData.Damage;

public class LaserGun : MonoBehaviour {
    public Transform t_LaserPrefab;
    public GameObject go_Owner;
    public float f_Speed = 200;
    public float f_FireDelay = 5;
    public float f_MaxDistance = 5000;
	public float f_Damage = 10;
    public float f_Radius = 2;
    /// <summary>
    /// Starting at -100 lets the first shot fire on the first Update.
    /// </summary>
    private float f_LastFired = -100;

	void Update () {
        if (enabled && Time.time > f_LastFired + f_FireDelay) {
			Transform clone = (Transform)Instantiate(t_LaserPrefab, this.transform.position, this.transform.rotation);
            (clone.collider as SphereCollider).radius = f_Radius;
            CustomProjectile proj = clone.GetComponent<CustomProjectile>();
            proj.damageTypeFlags = DamageTypeFlags.LASER;
            proj.f_Speed = f_Speed;
            proj.f_MaxDistance = f_MaxDistance;
			proj.f_Damage = f_Damage;
			proj.go_Owner = go_Owner;
            TrailRenderer tr = clone.GetComponent<TrailRenderer>();
            tr.startWidth = f_Radius * 40;
            tr.endWidth = f_Radius * 40;

            f_LastFired = Time.time;
		}
	}
}
