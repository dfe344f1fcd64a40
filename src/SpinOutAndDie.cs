/*
 * On a Die message, spins the object about the world forward axis, pushes it along the right
 * vector it had at that moment, and destroys it f_MaxTimeToLive seconds later. A timed death
 * broadcasts Die itself once Time.time reaches f_DeathTimer.
 */
using UnityEngine;

public class SpinOutAndDie : MonoBehaviour {
	
	public float f_ExplosionRadius = 200.0f;
	public float f_MaxTimeToLive = 3.0f;
	public float f_Acceleration = 100.0f;
	public float f_RotateSpeed = 200.0f;
	
	public float f_DeathTimer = 0.0f;
	public bool b_TimedDeath = false;
	
	private float f_TimeOfDeath = 0.0f;
	private bool b_DoDeath = false;
	private PhysicsObject po;
	private Vector3 v_MoveDirection;
	
	// Use this for initialization
	void Start () {
		po = (PhysicsObject) gameObject.GetComponent(typeof(PhysicsObject));
		v_MoveDirection = transform.right;
	}
	
	// Update is called once per frame
	void Update () {
		if(b_TimedDeath && !b_DoDeath && Time.time >= f_DeathTimer) {
			gameObject.BroadcastMessage("Die");
		}
		
		if(b_DoDeath) {
			transform.Rotate(Vector3.forward, f_RotateSpeed * Time.deltaTime, Space.World);
			if(po != null) {
				po.applyForce(v_MoveDirection * f_Acceleration * po.Mass);
			} else {
				// Without a PhysicsObject, the push goes to the rigidbody, again scaled by mass.
				rigidbody.AddForce(v_MoveDirection * f_Acceleration * rigidbody.mass);
			}
			
			
			if(Time.time >= f_TimeOfDeath + f_MaxTimeToLive) {
				Destroy(gameObject);
			}
			
		}else{
			// Keeps following the right vector until death, which then freezes the direction.
			v_MoveDirection = transform.right;
		}
	}
	
	private void Die() {
		b_DoDeath = true;
		f_TimeOfDeath = Time.time;
	}
}
