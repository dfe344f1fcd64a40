using UnityEngine;

/*
 * Script Name: Gravity.cs
 * Function: Applies gravity (a uniform acceleration) to any object with a Rigidbody. Prefer gravity to Rigidbody.useGravity for customizability.
 * 
 * Created 07/16/2013
 *  */


public class Gravity : MonoBehaviour {

	public float f_Acceleration = 9.8f;
	public Vector3 v_Direction = Vector3.down;

	void FixedUpdate () {
		// Force is scaled by mass so every body gets the same acceleration.
		rigidbody.AddForce(f_Acceleration * rigidbody.mass * v_Direction.normalized);
	}

	void OnDrawGizmos () {
		Gizmos.DrawLine(transform.position,transform.position + v_Direction.normalized * 500);
	}

}
