// Stand-in for the Unity engine: box physics, raycasts with layer masks, triggers and collisions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal Vector3 force;
		internal Vector3? moveTarget;

		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 f) { force += f; }
		public void AddRelativeForce(Vector3 f) { force += transform.rotation * f; }
		public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.fixedDeltaTime / mass; }
		public void MovePosition(Vector3 position) { moveTarget = position; }
		/// <summary>
		/// Does nothing here, because bodies in this stub never sleep; Unity's WakeUp wakes a
		/// sleeping body.
		/// </summary>
		public void WakeUp() { }

		bool Frozen(RigidbodyConstraints c) { return (constraints & c) == c; }

		internal void Step(float dt)
		{
			if (moveTarget.HasValue)
			{
				transform.position = moveTarget.Value;
				moveTarget = null;
			}
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += force / mass * dt;
			force = Vector3.zero;
			if (Frozen(RigidbodyConstraints.FreezePositionX)) velocity.x = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionY)) velocity.y = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionZ)) velocity.z = 0;
			transform.position += velocity * dt;
			float spin = Math.Min(angularVelocity.magnitude, 7f);
			if (spin > 0 && !Frozen(RigidbodyConstraints.FreezeRotation))
			{
				transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
		}

		internal override void CopyTo(Component clone)
		{
			Rigidbody r = (Rigidbody)clone;
			r.mass = mass;
			r.useGravity = useGravity;
			r.isKinematic = isKinematic;
			r.constraints = constraints;
			r.velocity = velocity;
		}
	}

	public abstract class Collider : Component
	{
		public bool isTrigger, enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal abstract Vector3 LocalCenter { get; }
		internal abstract Vector3 LocalSize { get; }

		/// <summary>The axis-aligned box around the transformed local box.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				Vector3 half = LocalSize * 0.5f;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = LocalCenter + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					Vector3 p = transform.TransformPoint(corner);
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }

		internal override void CopyTo(Component clone)
		{
			BoxCollider b = (BoxCollider)clone;
			b.center = center;
			b.size = size;
			b.isTrigger = isTrigger;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// A sphere is sized as the cube around it, so raycasts, triggers and push-outs treat it as
		/// a box, unlike Unity, which uses the true sphere.
		/// </summary>
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }

		internal override void CopyTo(Component clone)
		{
			SphereCollider s = (SphereCollider)clone;
			s.center = center;
			s.radius = radius;
			s.isTrigger = isTrigger;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider, otherCollider;
	}

	public class Collision : IEnumerable
	{
		public ContactPoint[] contacts;

		public IEnumerator GetEnumerator() { return contacts.GetEnumerator(); }
	}

	public struct LayerMask
	{
		/// <summary>Layer names, given by the host.</summary>
		public static Dictionary<string, int> names = new Dictionary<string, int>();

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static int NameToLayer(string layerName)
		{
			int layer;
			return names.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				// The hit test uses the world axis-aligned box from bounds. A rotated box is
				// therefore hit on its enclosing box, not on its own faces as in Unity.
				if (Enter(ray, c.bounds, out t) && t <= distance && t < hit.distance)
				{
					hit = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
				}
			}
			return hit.collider != null;
		}

		/// <summary>Slab test; a ray that starts inside a box does not hit it.</summary>
		static bool Enter(Ray ray, Bounds b, out float enter)
		{
			float tmin = float.MinValue, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) { enter = 0; return false; }
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			enter = tmin;
			return tmin <= tmax && tmin >= 0;
		}

		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.scene)
			{
				if (go.destroyed) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && col.enabled && !col.destroyed) list.Add(col);
				}
			}
			return list;
		}

		static float Overlap(Bounds a, Bounds b, int axis)
		{
			return Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]);
		}

		static bool Overlaps(Bounds a, Bounds b, float tolerance)
		{
			return Overlap(a, b, 0) > -tolerance && Overlap(a, b, 1) > -tolerance && Overlap(a, b, 2) > -tolerance;
		}

		static bool Moving(Rigidbody r) { return r != null && !r.isKinematic; }

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.scene.ToArray())
			{
				Rigidbody r = go.GetComponent<Rigidbody>();
				if (r != null && !go.destroyed) r.Step(dt);
			}
			List<Collider> colliders = Colliders();
			foreach (Collider c in colliders)
			{
				Rigidbody body = c.attachedRigidbody;
				if (!Moving(body) || c.isTrigger) continue;
				// Only static or kinematic solids push a moving body. Two moving bodies are never
				// separated here, while Unity resolves those contacts too.
				foreach (Collider o in colliders)
				{
					if (o.isTrigger || Moving(o.attachedRigidbody)) continue;
					PushOut(body, c, o);
				}
			}
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra != null && ra == rb) continue;
					Bounds ba = a.bounds, bb = b.bounds;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && Overlaps(ba, bb, 0))
					{
						now.Add(pair);
						if (!touching.Contains(pair))
						{
							Send(a, b, "OnTriggerEnter");
						}
						Send(a, b, "OnTriggerStay");
					}
					else if (!a.isTrigger && !b.isTrigger && (Moving(ra) || Moving(rb)) && Overlaps(ba, bb, 0.01f))
					{
						Vector3 point = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f;
						// Only OnCollisionStay is sent, with one contact at the centre of the
						// overlap box. This stub sends no OnCollisionEnter or OnCollisionExit,
						// unlike Unity.
						Engine.Send(a.gameObject, "OnCollisionStay", new Collision { contacts = new[] { new ContactPoint { point = point, thisCollider = a, otherCollider = b } } });
						Engine.Send(b.gameObject, "OnCollisionStay", new Collision { contacts = new[] { new ContactPoint { point = point, thisCollider = b, otherCollider = a } } });
					}
				}
			}
			foreach (Tuple<Collider, Collider> pair in touching)
			{
				if (!now.Contains(pair) && pair.Item1 && pair.Item2) Send(pair.Item1, pair.Item2, "OnTriggerExit");
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(Collider a, Collider b, string message)
		{
			Engine.Send(a.gameObject, message, b);
			Engine.Send(b.gameObject, message, a);
		}

		/// <summary>Pushes the body out along the axis of least overlap and takes away the velocity into the other box.</summary>
		static void PushOut(Rigidbody body, Collider c, Collider other)
		{
			Bounds a = c.bounds, b = other.bounds;
			int axis = -1;
			float least = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = Overlap(a, b, i);
				if (o <= 1e-4f) return;
				if (o < least) { least = o; axis = i; }
			}
			float sign = a.center[axis] < b.center[axis] ? -1 : 1;
			Vector3 shift = Vector3.zero;
			shift[axis] = least * sign;
			body.transform.position += shift;
			Vector3 v = body.velocity;
			if (v[axis] * sign < 0) v[axis] = 0;
			body.velocity = v;
		}
	}
}
