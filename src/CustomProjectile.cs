/*
 * Moves a projectile straight along its forward axis on each physics step. It removes itself once
 * it is f_MaxDistance from where it started, or on its first trigger contact with anything other
 * than go_Owner. On such a contact it broadcasts ApplyDamage with a DamageInfo to the struck
 * object's hierarchy.
 */
using UnityEngine;
using GameData;
using GameData.Damage;

public class CustomProjectile : MonoBehaviour {
    public float f_Speed = 200;
    public float f_MaxDistance = 5000;
	public GameObject go_Owner;

	public float f_Damage = 10;

    public DamageTypeFlags damageTypeFlags;
    public DamageReceptorFlags damageReceptorFlags = DamageReceptorFlags.NORMAL;

    public Vector3 v_InitVelocity = Vector3.zero;
    private Vector3 v_StartPos;
    
    // Use this for initialization
    void Start () {
        v_StartPos = this.transform.position;
    }
    
    // Update is called once per frame
    void FixedUpdate () {
        // At f_Speed 200 and a 0.02 s fixed step, this advances 4 units per step.
        this.transform.position += (this.transform.forward * f_Speed * Time.fixedDeltaTime);

        if ((v_StartPos - this.transform.position).magnitude >= f_MaxDistance)
        {
			Destroy(this.gameObject);
        }
    }
    
    void OnTriggerEnter(Collider collision)
    {
		if (collision.gameObject == go_Owner)
		{
			return;
		}
		
		DamageInfo info = new DamageInfo(f_Damage, go_Owner, collision.gameObject, damageReceptorFlags, damageTypeFlags);
		collision.gameObject.BroadcastMessage("ApplyDamage", info, SendMessageOptions.DontRequireReceiver);
		Destroy(this.gameObject);
    }
}
