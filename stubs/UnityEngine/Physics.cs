// Stand-in for Unity's physics, plain and axis-aligned: collider boxes (rotation ignored), Rigidbody
// gravity and velocity, CharacterController.Move pushed out of solid colliders along the shallowest
// axis, trigger and collision messages from overlaps, and Physics.Raycast against the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point, normal;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
		/// <summary>Force in the body's own axes; a velocity change (the mode the scripts use) is added at once.</summary>
		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			// Only VelocityChange matches Unity here, since mass is not modelled. Force and
			// Acceleration both become force times deltaTime, whereas Unity divides Force by the
			// mass. Impulse is also scaled by deltaTime, whereas Unity adds it at once, divided by
			// the mass.
			velocity += transform.rotation * (mode == ForceMode.VelocityChange ? force : force * Time.deltaTime);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The Rigidbody on this object or the nearest parent with one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; }
				return null;
			}
		}
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal Vector3 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, LocalCenter); } }
		internal Vector3 Half
		{
			get { Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2, radius = 0.5f;
		[NonSerialized] public bool isGrounded;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }

		/// <summary>Moves, is pushed out of solid colliders and sends OnControllerColliderHit for each one touched.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			List<KeyValuePair<Collider, Vector3>> touched = new List<KeyValuePair<Collider, Vector3>>();
			CollisionFlags flags = Physics.PushOut(this, touched);
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (KeyValuePair<Collider, Vector3> t in touched) {
				if (!this || !t.Key) break;
				ControllerColliderHit hit = new ControllerColliderHit { controller = this, collider = t.Key, normal = t.Value, moveDirection = motion.normalized, point = transform.position - t.Value * Half.y };
				Host.Send(gameObject, "OnControllerColliderHit", hit, true);
			}
			return flags;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float Touch = 0.01f;
		static HashSet<Pair> contacts = new HashSet<Pair>();

		struct Pair
		{
			public Collider a, b;
			public bool trigger;
			public override bool Equals(object o) { return o is Pair && ReferenceEquals(((Pair)o).a, a) && ReferenceEquals(((Pair)o).b, b); }
			public override int GetHashCode() { return a.GetHashCode() * 31 + b.GetHashCode(); }
		}

		internal static void Reset() { contacts.Clear(); }

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Component c in Host.Components())
				if (c is Collider && ((Collider)c).enabled && c.gameObject.activeInHierarchy) list.Add((Collider)c);
			return list;
		}

		// Parts of one body: an object with its own children, unless a child is a body of its own (its own Rigidbody).
		static bool Related(Collider a, Collider b)
		{
			if (a.attachedRigidbody != b.attachedRigidbody) return false;
			for (Transform t = a.transform; t != null; t = t.parent) if (t == b.transform) return true;
			for (Transform t = b.transform; t != null; t = t.parent) if (t == a.transform) return true;
			return false;
		}

		static bool Overlap(Collider a, Collider b, float margin)
		{
			Vector3 d = a.Center - b.Center, h = a.Half + b.Half;
			return Math.Abs(d.x) < h.x + margin && Math.Abs(d.y) < h.y + margin && Math.Abs(d.z) < h.z + margin;
		}

		/// <summary>Pushes the object of `self` out of every solid collider along x or y, whichever is shallower.</summary>
		internal static CollisionFlags PushOut(Collider self, List<KeyValuePair<Collider, Vector3>> touched)
		{
			CollisionFlags flags = CollisionFlags.None;
			foreach (Collider other in Colliders()) {
				if (other.isTrigger || other == self || Related(self, other) || !Overlap(self, other, 0)) continue;
				Vector3 d = self.Center - other.Center, h = self.Half + other.Half;
				float px = h.x - Math.Abs(d.x), py = h.y - Math.Abs(d.y);
				Vector3 normal;
				if (py <= px) {
					normal = new Vector3(0, d.y >= 0 ? 1 : -1, 0);
					self.transform.position += normal * py;
					flags |= d.y >= 0 ? CollisionFlags.Below : CollisionFlags.Above;
				} else {
					normal = new Vector3(d.x >= 0 ? 1 : -1, 0, 0);
					self.transform.position += normal * px;
					flags |= CollisionFlags.Sides;
				}
				if (touched != null) touched.Add(new KeyValuePair<Collider, Vector3>(other, normal));
				// Only the physics step (no touched list) stops a body: CharacterController.Move leaves its Rigidbody's velocity alone.
				Rigidbody body = touched == null ? self.attachedRigidbody : null;
				if (body && Vector3.Dot(body.velocity, normal) < 0)
					body.velocity = normal.x != 0 ? new Vector3(0, body.velocity.y, body.velocity.z) : new Vector3(body.velocity.x, 0, body.velocity.z);
			}
			return flags;
		}

		/// <summary>One step: bodies fall and move, then overlaps give trigger and collision messages.</summary>
		internal static void Step(float dt)
		{
			foreach (Component c in Host.Components()) {
				Rigidbody body = c as Rigidbody;
				if (!body || body.isKinematic || !body.gameObject.activeInHierarchy) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				foreach (Collider own in body.GetComponentsInChildren<Collider>())
					if (own.enabled && !own.isTrigger) PushOut(own, null);
			}

			List<Collider> all = Colliders();
			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (Related(a, b)) continue;
					if (a.isTrigger || b.isTrigger) {
						if ((Moves(a) || Moves(b)) && Overlap(a, b, Touch)) now.Add(new Pair { a = a, b = b, trigger = true });
					} else if ((Falls(a) || Falls(b)) && Overlap(a, b, Touch * 2)) {
						now.Add(new Pair { a = a, b = b });
					}
				}
			foreach (Pair p in now) Tell(p, contacts.Contains(p) ? "Stay" : "Enter");
			foreach (Pair p in contacts) if (!now.Contains(p) && p.a && p.b) Tell(p, "Exit");
			contacts = now;
		}

		static bool Moves(Collider c) { return c.attachedRigidbody || c.GetComponent<CharacterController>() != null; }
		static bool Falls(Collider c) { Rigidbody r = c.attachedRigidbody; return r && !r.isKinematic; }

		static void Tell(Pair p, string phase)
		{
			if (p.trigger) {
				if (p.a && p.b) Host.Send(p.a.gameObject, "OnTrigger" + phase, p.b, true);
				if (p.a && p.b) Host.Send(p.b.gameObject, "OnTrigger" + phase, p.a, true);
			} else if (phase != "Stay") {
				if (p.a && p.b) Host.Send(p.a.gameObject, "OnCollision" + phase, new Collision { collider = p.b }, true);
				if (p.a && p.b) Host.Send(p.b.gameObject, "OnCollision" + phase, new Collision { collider = p.a }, true);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity);
		}

		/// <summary>The nearest collider box on the ray; a box the ray starts in is not hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Colliders()) {
				Vector3 min = c.Center - c.Half, max = c.Center + c.Half, normal = Vector3.zero;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++) {
					float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
					if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > enter) { enter = t1; normal = Vector3.zero; Set(ref normal, axis, d > 0 ? -1 : 1); }
					exit = Math.Min(exit, t2);
				}
				if (miss || enter > exit || enter < 0 || enter > maxDistance || enter >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { collider = c, distance = enter, point = ray.origin + ray.direction * enter, normal = normal };
			}
			return hitInfo.collider != null;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
		static void Set(ref Vector3 v, int axis, float value) { if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value; }
	}
}
