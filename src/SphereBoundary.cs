using UnityEngine;

using GameData.Damage;

/*
 * Sphere boundary script
 * While the player is within the given spherical radius around an object, this applies a force pushing the player away from the object's center
 */

public class SphereBoundary : MonoBehaviour {
	public float radius;
	public float forceMultiplier = 5;

	void Update () {
		// Requires an object tagged "Player" holding a PhysicsObject; otherwise this throws.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Vector3 offset = player.transform.position - transform.position;
		if(offset.magnitude <= radius) {
			PhysicsObject physics = (PhysicsObject)player.GetComponent(typeof(PhysicsObject));
			// Push scales with mass, so every mass gets acceleration forceMultiplier; at the exact
			// centre offset is zero and no push happens.
			physics.applyForce(offset.normalized * physics.Mass * forceMultiplier);
		}
	}

	void OnDrawGizmos () {
		Gizmos.DrawWireSphere(transform.position, radius);
	}
}
