/*
 * Steers a PhysicsObject through the waypoints of an AIPath on the same object: it turns toward
 * the current waypoint while pushing toward it with force scaled by mass. It fires by broadcasting
 * Fire when a forward raycast hits an object tagged "NPC Target". Each Update moves to the next
 * waypoint once inside the path's radius, then applies thrust and a constant damping force, levels
 * the roll and tries to shoot. A Die message stops all of this only when b_CanDie is set.
 */
using UnityEngine;
using GameData.Weapons;

[RequireComponent(typeof(PhysicsObject))]
public class AIFollowPath : MonoBehaviour
{
	
	public float f_MovementForce = 1000;
	public float f_MovementDamp = 200;
	public float f_RotateSpeed = 5;
	public float f_MaxFireAngle = 20;
	public bool b_AileronRoll = true;
	public bool b_ShootTargets = true;
	public float f_ShootDelay = 0.5f;
	public bool b_PathLoop = true;
	public AudioClip ac_LaserSound;
	public bool b_CanDie;
	
	private int i_CurrentWaypoint = 0;
	/// <summary>
	/// Starting far in the past lets the first shot pass the cooldown check at once.
	/// </summary>
	private float f_LastShootTime = -100;
	
	private AIPath path;
	private PhysicsObject po;
	private bool b_Dead = false;
	
	
	private void Start() {
		path = gameObject.GetComponent<AIPath>();
		po = (PhysicsObject) gameObject.GetComponent(typeof(PhysicsObject));
		if(path == null) {
			Debug.LogWarning("No AI Path assigned to this object!");
		}
		if(po == null) {
			Debug.LogWarning("No PhysicsObject script assigned to this object!");
		}
	}
	
	private void Update()
	{
		if(enabled == false) {
			return;
		}
		
		if(path == null || po == null || b_Dead)  {
			return;
		}
		
		// The modulo keeps the lookup in range after a non-looping path has run its index past the
		// last waypoint.
		if((transform.position - path[i_CurrentWaypoint % path.numWaypoints]).magnitude <= path.f_WaypointRadius)  {
			if(b_PathLoop) {
				i_CurrentWaypoint = (i_CurrentWaypoint + 1) % path.numWaypoints;
			}
			else {
				i_CurrentWaypoint++;
			}
		}
		
		
		// Once a non-looping path is finished this is false, so thrust and turning stop while
		// damping still slows the object.
		if(i_CurrentWaypoint < path.numWaypoints) {
			
			Vector3 goal = path[i_CurrentWaypoint];
			// Multiplying by mass gives the same acceleration whatever the mass.
			po.applyForce((goal - transform.position).normalized * f_MovementForce * po.Mass);
			
			// The current up vector is used as the up hint when turning to face the goal.
			Quaternion goalRotate = Quaternion.LookRotation(goal - transform.position, transform.up);
			
			transform.rotation = Quaternion.Slerp(transform.rotation, goalRotate, Time.deltaTime * f_RotateSpeed);
			
		}
		
		applyDamping();
		
		if(b_AileronRoll) {
			// Compares the heights of points 100 units to each side to tell which way the object
			// is banked.
			Vector3 leftSide = transform.position - transform.right * 100;
			Vector3 rightSide = transform.position + transform.right * 100;
			
			if(leftSide.y > rightSide.y) {
				transform.Rotate(transform.forward, Time.deltaTime * f_RotateSpeed);
			}else if (leftSide.y < rightSide.y) {
				transform.Rotate(transform.forward, Time.deltaTime * 2);
			}
		}
		
		
		if(b_ShootTargets) {
			shootTarget();
		}
	}
	
	
	private void Die() {
		if(b_CanDie) {
			if(enabled) {
				b_Dead = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// Pushes against the current velocity with a fixed strength times mass, so the slowing does
	/// not grow with speed; a zero velocity normalizes to zero and adds nothing.
	/// </summary>
	private void applyDamping() {
		Vector3 damp = -po.Velocity.normalized;
		float magnitude = f_MovementDamp;
		po.applyForce(damp * magnitude * po.Mass);
	}
	
	
	private void shootTarget() {
		RaycastHit hitInfo;
		//make sure this script is enabled, the gun cooldown is up, and look for any player ships using a raycast
		if(enabled && Time.time - f_LastShootTime >= f_ShootDelay && Physics.Raycast(transform.position, transform.forward, out hitInfo, 2000) && hitInfo.transform.gameObject.tag == "NPC Target") {
			if(ac_LaserSound) {
				audio.PlayOneShot(ac_LaserSound);
			}
			// Both states are sent in the same frame, so each shot is one press and release.
			BroadcastMessage("Fire", WeaponFireState.BUTTONDOWN);
			BroadcastMessage("Fire", WeaponFireState.BUTTONUP);
			f_LastShootTime = Time.time;
		}
	}
}
