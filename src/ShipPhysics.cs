using UnityEngine;

/*
 * Script Name: ShipPhysics.cs (previously named Physics.cs)
 * Function: Physics module for all game objects. Provides information about the current physics state of a ship (velocity, acceleration, force)
 * and allows for movement of the ship with realistic physical quantities (acceleration through a force vector, mass, etc).
 * Essentially any object that can be moved by external forces should have this component attached to it.
 * Usage Notes:
 * Requires a character controller component attached to the same game object.
 * 
 * Created 07/16/2013
 *  */

using GameData.Damage;

/// <summary>
/// Moves the object through a CharacterController using its own velocity integration; forces
/// collected in one frame take effect in the next.
/// </summary>
public class ShipPhysics : MonoBehaviour, PhysicsObject {
	public float f_MaxSpeed = 500;
	public float f_Mass = 1000;

	public Vector3 v_GravityDirection = Vector3.down;
	public float f_Gravity = 0f;

	private Vector3 v_OldVelocity;
	private Vector3 v_OldAcceleration;

	private Vector3 v_Velocity;
	private Vector3 v_Acceleration;
	private Vector3 v_Force;
	private Vector3 v_TempForce;

	private CharacterController controller;

	public Vector3 Velocity {
		get {
			// Returns last frame's velocity, set in LateUpdate, so all readers in a frame see the
			// same value.
			return new Vector3(v_OldVelocity.x,v_OldVelocity.y,v_OldVelocity.z);
		}
	}

	public Vector3 Acceleration {
		get {
			return new Vector3(v_OldAcceleration.x,v_OldAcceleration.y,v_OldAcceleration.z);
		}
	}

	public Vector3 Force {
		get {
			return new Vector3(v_Force.x,v_Force.y,v_Force.z);
		}
	}

	public float Mass {
		get {
			return f_Mass;
		}
		set {
			f_Mass = value;
		}
	}

	public float MaxSpeed {
		get {
			return f_MaxSpeed;
		}
		set {
			f_MaxSpeed = value;
		}
	}

	// Use this for initialization
	void Start () {
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		if(controller == null) {
			Debug.LogError("ShipPhysics: Object does not have an attached CharacterController component");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(this.enabled && controller != null) {	
			// Displacement uses velocity before updateVelocity runs: v*dt + a*dt*dt/2 with last
			// frame's acceleration.
			Vector3 movement = v_Velocity*Time.deltaTime + 0.5f * v_Acceleration * Time.deltaTime * Time.deltaTime;
			
			updateVelocity();
			
			controller.Move(movement);
		}
	}
	
	void LateUpdate () {
		if(this.enabled) {
			v_OldVelocity = v_Velocity;
			v_OldAcceleration = v_Acceleration;
			// Forces added during this frame become active only now; the accumulator is then reset
			// to the constant gravity force.
			v_Force = v_TempForce;
			v_TempForce = v_GravityDirection * f_Gravity*f_Mass;
		}
	}

	void OnControllerColliderHit(ControllerColliderHit collision) {
		if(this.enabled) {
			float damage = 10;
			GameObject originator = collision.gameObject;
			GameObject victim = gameObject;
			DamageReceptorFlags receptorFlags = DamageReceptorFlags.NORMAL;
			DamageTypeFlags damageFlags = DamageTypeFlags.COLLISION;
			
			// Removes 1.5 times the velocity along the contact normal, so the ship bounces back at
			// half its approach speed.
			v_Velocity -= 1.5f * Vector3.Project(v_Velocity,collision.normal);
			
			DamageInfo info = new DamageInfo(damage, originator, victim, receptorFlags, damageFlags);
			
			// Every controller hit deals a fixed 10 collision damage to this object itself;
			// receivers are found by message name.
			gameObject.SendMessage("ApplyDamage", info);
		}
	}
	
	private void updateVelocity() {
		// Euler integration
		v_Acceleration = v_Force / f_Mass;
		v_Velocity += v_Acceleration * Time.deltaTime;
		
		// Speed is clamped after integration; direction is kept.
		if(v_Velocity.magnitude > f_MaxSpeed)
			v_Velocity = v_Velocity.normalized * f_MaxSpeed;
	}
	
	/// <summary>
	/// Forces accumulate until LateUpdate and are applied next frame; call every frame for a
	/// continuous force.
	/// </summary>
	public void applyForce(Vector3 force) {
		v_TempForce += force;
	}
}
