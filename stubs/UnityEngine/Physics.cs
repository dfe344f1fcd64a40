// Plain stand-in for the Unity engine (not Unity's code): colliders as world-space boxes, rigidbodies moved by
// their velocity and forces, overlap messages, the character controller and raycasts. There is no solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Approximates Unity physics with axis-aligned boxes. Each collider type reports a world-space
	/// box, and CharacterController.Move and Simulate test those boxes in pairs. Simulate keeps the
	/// previous step's overlapping pairs in contacts, which is how it tells an overlap that has
	/// just begun from one that lasts. Raycast tests the same boxes.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get {
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The axis-aligned box around the rotated, scaled box.</summary>
		public override Bounds bounds
		{
			get {
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++) {
					var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
				}
				return b;
			}
		}
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// <summary>An upright capsule's box. Move slides it and, where it ends inside a solid collider, pushes it
	/// back out along the shallowest axis and sends OnControllerColliderHit with that normal.</summary>
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds
		{
			get {
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
				float h = Mathf.Max(height * Mathf.Abs(s.y), 2f * r);
				return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, h, 2f * r));
			}
		}

		public CollisionFlags Move(Vector3 motion)
		{
			// Unity sweeps the capsule along the motion. Here the whole motion is applied first
			// and overlaps are corrected only afterwards, so a motion longer than an obstacle's
			// depth can pass straight through it.
			transform.position += motion;
			CollisionFlags flags = CollisionFlags.None;
			foreach (Collider other in Physics.Colliders()) {
				if (other == this || other.isTrigger || Physics.Related(this, other) || Physics.Ignored(this, other)) continue;
				Bounds a = bounds, b = other.bounds;
				if (!a.Intersects(b)) continue;
				Vector3 normal = Vector3.zero;
				float depth = float.MaxValue;
				for (int axis = 0; axis < 3; axis++) {
					float overlap = Mathf.Min(a.max[axis], b.max[axis]) - Mathf.Max(a.min[axis], b.min[axis]);
					if (overlap < depth) {
						depth = overlap;
						normal = Vector3.zero;
						float side = a.center[axis] - b.center[axis];
						normal[axis] = side != 0 ? Mathf.Sign(side) : -Mathf.Sign(motion[axis]);
					}
				}
				transform.position += normal * depth;
				flags |= normal.y > 0 ? CollisionFlags.Below : normal.y < 0 ? CollisionFlags.Above : CollisionFlags.Sides;
				var hit = new ControllerColliderHit(this, other, normal, motion);
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}
	}

	/// <summary>Velocity and mass; forces added in a step change the velocity at that step's end.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		internal Vector3 force;

		public void AddForce(Vector3 force) { this.force += force; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public class ControllerColliderHit
	{
		internal ControllerColliderHit(CharacterController controller, Collider collider, Vector3 normal, Vector3 motion)
		{
			this.controller = controller;
			this.collider = collider;
			this.normal = normal;
			moveDirection = motion.normalized;
			moveLength = motion.magnitude;
			point = controller.transform.position - normal * controller.radius;
		}
		public CharacterController controller { get; private set; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
		public Vector3 moveDirection { get; private set; }
		public float moveLength { get; private set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void ResetAll()
		{
			ignoredLayers.Clear();
			contacts.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) {
				ignoredLayers.Add((layer1, layer2));
				ignoredLayers.Add((layer2, layer1));
			} else {
				ignoredLayers.Remove((layer1, layer2));
				ignoredLayers.Remove((layer2, layer1));
			}
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains((layer1, layer2)); }

		internal static IEnumerable<Collider> Colliders()
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
		}

		/// <summary>True when one collider's object is the other's or one of its ancestors.</summary>
		internal static bool Related(Collider a, Collider b)
		{
			for (Transform t = a.transform; t != null; t = t.parent) if (t == b.transform) return true;
			for (Transform t = b.transform; t != null; t = t.parent) if (t == a.transform) return true;
			return false;
		}

		internal static bool Ignored(Collider a, Collider b) { return GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer); }

		static bool Moves(Collider c) { return c.attachedRigidbody != null || c is CharacterController; }

		/// <summary>One physics step: rigidbodies move, then overlaps where one of the two has a rigidbody or is a
		/// character controller begin with OnTriggerEnter (either one a trigger) or OnCollisionEnter (a rigidbody
		/// involved), and lasting trigger overlaps send OnTriggerStay.</summary>
		internal static void Simulate(float dt)
		{
			// Unlike Unity, this applies no gravity or drag, so velocity changes only through
			// AddForce.
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>()) {
				body.velocity += body.force / body.mass * dt;
				body.force = Vector3.zero;
				body.transform.position += body.velocity * dt;
			}
			List<Collider> colliders = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (Related(a, b) || Ignored(a, b) || !(Moves(a) || Moves(b)) || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					bool entered = !contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger) {
						string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
						a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
					} else if (entered && !(a is CharacterController) && !(b is CharacterController)
							&& (a.attachedRigidbody != null || b.attachedRigidbody != null)) {
						Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
						Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, relativeVelocity = vb - va }, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, relativeVelocity = va - vb }, SendMessageOptions.DontRequireReceiver);
					}
				}
			// Pairs that stop overlapping simply drop out of contacts. Unlike Unity, no
			// OnTriggerExit, OnCollisionStay or OnCollisionExit is ever sent.
			contacts = now;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance);
		}

		/// <summary>Hits the nearest enabled collider's box within distance; a box around the origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			var ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders()) {
				Bounds b = c.bounds;
				if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
				best = d;
				found = true;
				Vector3 point = ray.GetPoint(d);
				// The normal points from the box center to the hit point, unlike Unity, which
				// gives the surface normal of the face that was hit.
				hitInfo = new RaycastHit { point = point, distance = d, collider = c, normal = (point - b.center).normalized };
			}
			return found;
		}
	}
}
