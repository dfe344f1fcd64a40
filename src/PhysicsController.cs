/*
 * Turns input into rotation and forces on the same object's ShipPhysics. Each frame, roll and
 * mouse drag turn the transform and refresh the local axes. Thrust and strafe forces are then
 * pushed along those axes, followed by a drag force opposite the velocity. GameState flags gate
 * each step, and a Die message ends control.
 */
using UnityEngine;

using GameData;

//This script is simple yet effective.
public class PhysicsController : MonoBehaviour {
	// constants
	public float f_ForwardAcceleration = 500.0f;
	public float f_StrafeAcceleration = 500.0f;
	public float f_MovementDamp = 100.0f;
	public float f_BrakeDamp = 400.0f;
	
	/// <summary>
	/// Cleared by Die; after that, Update skips steering, thrust and damping.
	/// </summary>
	private bool isControllable = true;
	
	public float maxMouseRadius = 200;
	public float turnVertSensitivity = 0.5f;
	public float turnHorizSensitivity = 0.5f;
	public float rollSpeed = 50.0f;
	
	// vectors
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 rightDirection = Vector3.zero;
	private Vector3 upDirection = Vector3.zero;
	
	private ShipPhysics ship;

	//Awake is useful if we need to reference eachother in who goes first in instantiation.
	void Awake ()
	{
		// Initial axes, so forces have a direction before updateDirection first runs or while
		// playerLook is false.
		moveDirection = transform.TransformDirection(Vector3.forward);
		rightDirection = transform.TransformDirection(Vector3.right);
		upDirection = transform.TransformDirection(Vector3.up);
	}
	
	void Update ()
	{
		if(this.enabled) {
			if(!GameState.playerControl) 
				return;

			ship = (ShipPhysics)GetComponent(typeof(ShipPhysics));
			if(ship == null) {
				Debug.LogError("Controller: Object does not have an attached ShipPhysics component");
			}

			if(isControllable) {
				if(GameState.playerLook)
					updateDirection();

				applyMovement();
				applyDamping();
			}
		}
	}

	private void updateDirection() {
		// Roll
		float roll = Input.GetAxis("Roll") * rollSpeed * Time.deltaTime;
		transform.Rotate(-Vector3.forward,roll,Space.Self);

		// Turn
		if(Input.GetMouseButton(0) && !GameState.inUIElement) {
			Vector3 mousePos = Input.mousePosition;
			// Offset from screen centre is capped at maxMouseRadius pixels: with the mouse 300 px
			// right, a cap of 200, dt 0.02 and sensitivity 0.5, x becomes 4 and the ship yaws 2
			// degrees this frame.
			Vector3 center = new Vector3(Camera.main.pixelWidth/2f, Camera.main.pixelHeight/2f, 0f);
			float mouseRadius = Mathf.Min((mousePos-center).magnitude, maxMouseRadius);
			Vector3 mouseOffset = (mousePos-center).normalized * mouseRadius * Time.deltaTime;
			
			transform.Rotate(Vector3.up,mouseOffset.x*turnHorizSensitivity,Space.Self);
			// Rotating about the negative right axis makes a mouse above centre pitch the nose up.
			transform.Rotate(-Vector3.right,mouseOffset.y*turnVertSensitivity,Space.Self);
		}

		moveDirection = transform.TransformDirection(Vector3.forward);
		rightDirection = transform.TransformDirection(Vector3.right);
		upDirection = transform.TransformDirection(Vector3.up);
	}

	private void applyMovement() {
		// Movement
		if(GameState.playerAccelerate) { 
			// Scaling by mass means full axis input gives f_ForwardAcceleration units/s²
			// regardless of the ship's mass.
			ship.applyForce(moveDirection * f_ForwardAcceleration * ship.Mass * Input.GetAxis("Accelerate"));
		}
		if(GameState.playerStrafe) {
			ship.applyForce(rightDirection * f_StrafeAcceleration * ship.Mass * Input.GetAxis("Horizontal"));
			ship.applyForce(upDirection * f_StrafeAcceleration * ship.Mass * Input.GetAxis("Vertical"));
		}
	}

	private void applyDamping() {
		// Velocity damping
		Vector3 inverseDirection = -ship.Velocity.normalized;
		
		// The drag is mass times damp against the last frame's velocity, a constant deceleration
		// of 100 (or 400 while braking above speed 20). At zero velocity the normalized vector is
		// zero, so no force is applied.
		float damp = f_MovementDamp;
		if(Input.GetButton("Brake")) {
			if(ship.Velocity.magnitude > 20)
				damp = f_BrakeDamp;
		}
		ship.applyForce(inverseDirection * damp * ship.Mass);
	}
	
	void Die() {
		isControllable = false;
	}
}
