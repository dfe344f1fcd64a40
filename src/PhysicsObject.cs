using UnityEngine;

/// <summary>
/// Anything moved by forces: ShipPhysics implements it; the AI, tutorials, HUD, boundaries and
/// spin-outs push it and read its state through it.
/// </summary>
public interface PhysicsObject {
	float Mass { get; }
	Vector3 Velocity { get; }
	float MaxSpeed { get; }

	void applyForce(Vector3 force);
}
