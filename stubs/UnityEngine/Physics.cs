// Stand-in for Unity 4's physics, kept plain: axis-aligned boxes, rigidbody integration without
// collision response, trigger and collision messages, raycasts and sphere overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0 }

	public class Collider : Component
	{
		bool on = true;
		public bool isTrigger;
		public bool enabled { get { return on; } set { on = value; Physics.Changed (); } }
		public PhysicMaterial material;
		public new Collider collider { get { return this; } }

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody)
						return t.gameObject.rigidbody;
				return null;
			}
		}

		/// <summary>
		/// Colliders other than BoxCollider get zero-size bounds at their transform's position in
		/// this stub, whereas Unity's sphere, capsule and mesh colliders have real extents.
		/// </summary>
		internal virtual void Bounds (out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		(int stamp, Vector3 center, Vector3 size, Vector3 min, Vector3 max) box;

		internal override void Bounds (out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			t.Pose ();
			if (box.stamp != t.stamp || !Same (box.center, center) || !Same (box.size, size)) {
				Vector3 c = t.TransformPoint (center), s = Vector3.Scale (t.lossyScale, size) / 2;
				s = new Vector3 (Math.Abs (s.x), Math.Abs (s.y), Math.Abs (s.z));
				box = (t.stamp, center, size, c - s, c + s);
			}
			min = box.min;
			max = box.max;
		}

		static bool Same (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag;
		const float angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } }

		public void AddForce (Vector3 force)
		{
			if (!isKinematic)
				velocity += force / mass * Physics.Step;
		}

		public void AddTorque (float x, float y, float z)
		{
			// Torque is divided by mass in this stub; Unity applies it through the body's inertia
			// tensor.
			if (!isKinematic)
				angularVelocity += new Vector3 (x, y, z) / mass * Physics.Step;
		}

		public void AddRelativeTorque (Vector3 torque)
		{
			Vector3 t = transform.rotation * torque;
			AddTorque (t.x, t.y, t.z);
		}

		public void AddExplosionForce (float force, Vector3 explosionPosition, float radius, float upwardsModifier)
		{
			float d = Vector3.Distance (position, explosionPosition);
			if (d <= radius)
				AddForce ((position - (explosionPosition - Vector3.up * upwardsModifier)).normalized * force * (1 - d / radius));
		}

		internal void Integrate (float dt)
		{
			// Gravity is fixed at -9.81 on y and constraints are ignored, where Unity reads
			// Physics.gravity and freezes constrained axes; no collision response moves the body.
			if (isKinematic)
				return;
			if (useGravity)
				velocity += new Vector3 (0, -9.81f, 0) * dt;
			velocity *= Mathf.Clamp01 (1 - drag * dt);
			angularVelocity *= Mathf.Clamp01 (1 - angularDrag * dt);
			if (velocity.magnitude > 0)
				transform.position += velocity * dt;
			if (angularVelocity.magnitude > 0)
				transform.rotation = Quaternion.AngleAxis (angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal const float Step = 0.02f;
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		internal static void Reset ()
		{
			ignored.Clear ();
			touching.Clear ();
			liveAt = -1;
		}

		public static void IgnoreCollision (Collider a, Collider b)
		{
			ignored.Add ((a, b));
			ignored.Add ((b, a));
		}

		static int version, liveAt = -1;
		static Collider[] live;
		static Rigidbody[] liveBodies;

		/// <summary>Called on anything that can change which colliders are live or their bodies.</summary>
		internal static void Changed () { version++; }

		/// <summary>Enabled colliders of active objects and their bodies, gathered again only after a change.</summary>
		static Collider[] Live ()
		{
			if (liveAt != version) {
				live = Engine.Colliders ().Where (c => c.enabled && c.gameObject.activeInHierarchy).ToArray ();
				liveBodies = live.Select (c => c.attachedRigidbody).ToArray ();
				liveAt = version;
			}
			return live;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Raycast (origin, direction, out hit, distance);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast (origin, direction, out hitInfo, float.PositiveInfinity);
		}

		/// <summary>Nearest box on the ray; a ray that starts inside a box does not hit it.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (Collider c in Live ()) {
				Vector3 min, max;
				c.Bounds (out min, out max);
				float near = 0, far = distance;
				bool inside = true;
				if (Slab (origin.x, d.x, min.x, max.x, ref near, ref far, ref inside) && Slab (origin.y, d.y, min.y, max.y, ref near, ref far, ref inside)
					&& Slab (origin.z, d.z, min.z, max.z, ref near, ref far, ref inside) && !inside && near < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near };
			}
			return hitInfo.collider != null;
		}

		/// <summary>Clips the ray's span [near, far] to one axis of a box; false when it misses.</summary>
		static bool Slab (float o, float dir, float lo, float hi, ref float near, ref float far, ref bool inside)
		{
			inside &= o > lo && o < hi;
			if (Math.Abs (dir) < 1e-7f)
				return o >= lo && o <= hi;
			float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
			near = Math.Max (near, Math.Min (t1, t2));
			far = Math.Min (far, Math.Max (t1, t2));
			return near <= far;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			return Live ().Where (c => {
				Vector3 min, max;
				c.Bounds (out min, out max);
				Vector3 p = new Vector3 (Mathf.Clamp (position.x, min.x, max.x), Mathf.Clamp (position.y, min.y, max.y), Mathf.Clamp (position.z, min.z, max.z));
				return Vector3.Distance (p, position) <= radius;
			}).ToArray ();
		}

		/// <summary>One physics step: integrate the bodies, then send trigger and collision messages.</summary>
		internal static void Simulate ()
		{
			foreach (Rigidbody rb in Engine.Bodies ())
				rb.Integrate (Step);
			var boxes = Live ().Select ((c, i) => {
				Vector3 min, max;
				c.Bounds (out min, out max);
				return (c, min, max, rb: liveBodies[i]);
			}).OrderBy (b => b.min.x).ToArray ();
			var now = new HashSet<(Collider, Collider)> ();
			var events = new List<(string, Collider, Collider, Vector3)> ();
			for (int i = 0; i < boxes.Length; i++) {
				var a = boxes[i];
				for (int j = i + 1; j < boxes.Length && boxes[j].min.x <= a.max.x; j++) {
					var b = boxes[j];
					if (b.min.y > a.max.y || b.max.y < a.min.y || b.min.z > a.max.z || b.max.z < a.min.z)
						continue;
					if ((a.rb == null && b.rb == null) || a.rb == b.rb && a.rb != null || ignored.Contains ((a.c, b.c)))
						continue;
					var pair = (a.c, b.c);
					if (touching.Contains ((b.c, a.c)))
						pair = (b.c, a.c);
					now.Add (pair);
					bool trigger = a.c.isTrigger || b.c.isTrigger;
					bool wasTouching = touching.Contains (pair);
					Vector3 point = (Vector3.Lerp (a.min, a.max, 0.5f) + Vector3.Lerp (b.min, b.max, 0.5f)) / 2;
					if (trigger)
						events.Add ((wasTouching ? "OnTriggerStay" : "OnTriggerEnter", pair.Item1, pair.Item2, point));
					else if (!wasTouching)
						events.Add (("OnCollisionEnter", pair.Item1, pair.Item2, point));
				}
			}
			foreach (var pair in touching)
				if (!now.Contains (pair) && !ignored.Contains (pair) && pair.Item1 && pair.Item2 && (pair.Item1.isTrigger || pair.Item2.isTrigger))
					events.Add (("OnTriggerExit", pair.Item1, pair.Item2, Vector3.zero));
			touching = now;
			foreach (var (message, a, b, point) in events) {
				Send (message, a, b, point);
				Send (message, b, a, point);
			}
		}

		static void Send (string message, Collider self, Collider other, Vector3 point)
		{
			if (!self || !other)
				return;
			// The single contact point is the average of the two box centres, not a point on the
			// touching surfaces as Unity reports.
			object arg = message == "OnCollisionEnter" ? new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } } : (object)other;
			Engine.SendMessage (self.gameObject, message, arg);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject)
				Engine.SendMessage (rb.gameObject, message, arg);
		}
	}
}
