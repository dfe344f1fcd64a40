using UnityEngine;


/*
 * Normal Ball Script:
 * 
 * All pong balls should have this script attached. Governs the
 * physics of the ball by recording and applying a ratio to the speed
 * whenever the ball comes in contact with a paddle and plays a sound.
 * 
 * Automatically respawns a new ball when it has left the play screen.
 * 
 * Last updated: 2014-02-26
 *
 */


public class NormalBall : MonoBehaviour {
	
	public float velocityMultiplier = 1.1f;
	public float maxVelocity = 25;
	
	void Start() {
		//set it so that the ball will not hit itself
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Pong Balls"),LayerMask.NameToLayer("Pong Balls"));
	}
	
	void Update () {
		//angle correction
		if(Mathf.Floor(Mathf.Abs(rigidbody.velocity.y)) == 0) {
			if(transform.position.y > 0)
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, -Mathf.Abs(rigidbody.velocity.x),0).normalized * rigidbody.velocity.magnitude;
			else
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, Mathf.Abs(rigidbody.velocity.x),0).normalized * rigidbody.velocity.magnitude;
		}
		
		
		//lose condition
		if(transform.position.y > 11 || transform.position.y < -13) {
			((BallManager)transform.parent.GetComponent("BallManager")).spawnBall();
			Destroy(this.gameObject);
		}
		
		//velocity cap
		if(rigidbody.velocity.magnitude > maxVelocity) {
			// Caps speed after collisions may have pushed it past maxVelocity.
			rigidbody.velocity = rigidbody.velocity.normalized*maxVelocity;
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		// A ball already above the cap is not sped up further. Example: speed 10 becomes 11; at 24
		// it becomes 26.4, and Update clamps that back to 25.
		if(rigidbody.velocity.magnitude <= maxVelocity)
			rigidbody.velocity = rigidbody.velocity.normalized * rigidbody.velocity.magnitude * velocityMultiplier;
		audio.Play();
	}
}
