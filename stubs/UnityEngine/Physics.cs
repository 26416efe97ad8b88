// Stand-in for the Unity engine's physics, plainly: every collider is an axis-aligned box or a sphere at its
// object's world position (rotation and scale ignored); trigger and collision messages, raycasts with layer
// masks, and rigidbodies that move by their velocity within their constraints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		bool isEnabled = true;
		public bool isTrigger;
		public Vector3 center;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.rigidbody;
					if (r != null)
						return r;
				}
				return null;
			}
		}

		internal Vector3 WorldCenter { get { return transform.position + center; } }
		internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
		internal virtual bool IsSphere { get { return false; } }
		internal float Radius { get { return HalfSize.x; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 HalfSize { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 HalfSize { get { return new Vector3(radius, radius, radius); } }
		internal override bool IsSphere { get { return true; } }
	}

	public class MeshCollider : BoxCollider { }

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		internal override Vector3 HalfSize { get { return new Vector3(radius, height * 0.5f, radius); } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			float dt = Time.deltaTime > 0 ? Time.deltaTime : 0.02f;
			switch (mode)
			{
			case ForceMode.Force: velocity += force * (dt / mass); break;
			case ForceMode.Acceleration: velocity += force * dt; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			default: velocity += force; break;
			}
		}

		/// <summary>
		/// The position is ignored, so no torque arises, unlike Unity, where a force applied away
		/// from the centre of mass also turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

		public void Sleep()
		{
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp() { }

		public bool IsSleeping() { return velocity == Vector3.zero; }

		internal void Move(float dt)
		{
			if (isKinematic || velocity == Vector3.zero)
				return;
			// No gravity is applied here even with useGravity set, angularVelocity and the
			// FreezeRotation flags are never used, and overlapping bodies are not pushed apart,
			// all unlike Unity.
			Vector3 step = velocity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
			transform.position += step;
			velocity *= Mathf.Clamp01(1f - drag * dt);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody;
		public Transform transform;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		static readonly HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<long, Collider[]> pairs = new Dictionary<long, Collider[]>();

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeSelf)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed)
							list.Add(col);
			return list;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
			Vector3 ha = a.HalfSize, hb = b.HalfSize;
			if (a.IsSphere && b.IsSphere)
				return (ca - cb).magnitude <= a.Radius + b.Radius;
			if (a.IsSphere || b.IsSphere)
			{
				Collider sphere = a.IsSphere ? a : b, box = a.IsSphere ? b : a;
				Vector3 s = sphere.WorldCenter, c = box.WorldCenter, h = box.HalfSize;
				var closest = new Vector3(Mathf.Clamp(s.x, c.x - h.x, c.x + h.x), Mathf.Clamp(s.y, c.y - h.y, c.y + h.y), Mathf.Clamp(s.z, c.z - h.z, c.z + h.z));
				return (closest - s).magnitude <= sphere.Radius;
			}
			return Mathf.Abs(ca.x - cb.x) <= ha.x + hb.x && Mathf.Abs(ca.y - cb.y) <= ha.y + hb.y && Mathf.Abs(ca.z - cb.z) <= ha.z + hb.z;
		}

		/// <summary>
		/// Moves the bodies, then sends trigger and collision messages for the pairs that overlap.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeSelf)
				{
					Rigidbody body = go.rigidbody;
					if (body != null)
						body.Move(dt);
				}
			List<Collider> all = Colliders();
			all.Sort((a, b) => (a.WorldCenter.x - a.HalfSize.x).CompareTo(b.WorldCenter.x - b.HalfSize.x));
			var now = new HashSet<long>();
			var events = new List<Collider[]>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider a = all[i];
				float maxX = a.WorldCenter.x + a.HalfSize.x;
				Rigidbody ra = a.attachedRigidbody;
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider b = all[j];
					if (b.WorldCenter.x - b.HalfSize.x > maxX)
						break;
					Rigidbody rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb) || !Overlap(a, b))
						continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add(key);
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic))
						continue;
					events.Add(new[] { a, b });
					pairs[key] = new[] { a, b };
				}
			}
			foreach (Collider[] pair in events)
			{
				Collider a = pair[0], b = pair[1];
				long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
				bool entered = !touching.Contains(key);
				if (a.isTrigger || b.isTrigger)
				{
					string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
					Send(a, message, b);
					Send(b, message, a);
				}
				else if (entered)
				{
					Send(a, "OnCollisionEnter", MakeCollision(a, b));
					Send(b, "OnCollisionEnter", MakeCollision(b, a));
				}
			}
			foreach (long key in touching)
				if (!now.Contains(key))
				{
					Collider[] pair;
					if (pairs.TryGetValue(key, out pair) && (pair[0].isTrigger || pair[1].isTrigger) && pair[0] && pair[1])
					{
						Send(pair[0], "OnTriggerExit", pair[1]);
						Send(pair[1], "OnTriggerExit", pair[0]);
					}
					pairs.Remove(key);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static Collision MakeCollision(Collider self, Collider other)
		{
			// The contact point is the midpoint of the two centres and the normal points from
			// other's centre toward self's, not the surface contact Unity computes.
			Vector3 point = (self.WorldCenter + other.WorldCenter) * 0.5f;
			Rigidbody a = self.attachedRigidbody, b = other.attachedRigidbody;
			return new Collision
			{
				gameObject = other.gameObject,
				collider = other,
				rigidbody = b,
				transform = other.transform,
				relativeVelocity = (b != null ? b.velocity : Vector3.zero) - (a != null ? a.velocity : Vector3.zero),
				contacts = new[] { new ContactPoint { point = point, normal = (self.WorldCenter - other.WorldCenter).normalized, thisCollider = self, otherCollider = other } }
			};
		}

		static void Send(Collider target, string message, object argument)
		{
			if (!target || !target.gameObject.activeSelf)
				return;
			foreach (Component c in target.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && mb.Running && mb.awake)
					Engine.Invoke(mb, message, argument, true);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers); }

		/// <summary>
		/// The nearest collider that the ray enters from outside within the distance, on a layer in the mask.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				if (Enter(c, origin, dir, out t) && t <= best)
				{
					best = t;
					hit.collider = c;
					hit.distance = t;
					hit.point = origin + dir * t;
				}
			}
			return hit.collider != null;
		}

		static bool Enter(Collider c, Vector3 o, Vector3 d, out float t)
		{
			Vector3 center = c.WorldCenter;
			t = 0;
			if (c.IsSphere)
			{
				Vector3 m = o - center;
				float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - c.Radius * c.Radius;
				if (cc <= 0)
					return false;
				float disc = b * b - cc;
				if (b > 0 || disc < 0)
					return false;
				t = -b - Mathf.Sqrt(disc);
				return true;
			}
			Vector3 h = c.HalfSize;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - h[i], hi = center[i] + h[i];
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo || o[i] > hi)
						return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			if (tmin > tmax || tmin <= 0)
				return false;
			t = tmin;
			return true;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
}
