// Stand-in for Unity 4 physics (engine): raycasts and sweeps against simple collider shapes, rigidbody steps, trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			// Always the collider's transform in this stub, whereas Unity gives the hit
			// rigidbody's transform when the collider has one.
			get { return collider != null ? collider.transform : null; }
		}

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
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
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;

		public GameObject gameObject
		{
			// Always the collider's object here, whereas Unity returns the rigidbody's object when
			// there is one.
			get { return collider != null ? collider.gameObject : null; }
		}

		public Transform transform
		{
			get
			{
				if (rigidbody != null)
				{
					return rigidbody.transform;
				}
				return collider != null ? collider.transform : null;
			}
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		const float Skin = 0.001f;
		const float MaxCast = 10000f;
		static bool registered;
		static readonly int[] ignoredLayers = new int[32];
		static Dictionary<Pair, Contact> touching = new Dictionary<Pair, Contact>(new PairComparer());

		internal static void EnsureRegistered()
		{
			if (!registered)
			{
				registered = true;
				Engine.RegisterFixedSystem(Step);
			}
		}

		// Layer collision matrix (project settings); every layer collides with every layer unless the host says otherwise.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				ignoredLayers[layer1] |= 1 << layer2;
				ignoredLayers[layer2] |= 1 << layer1;
			}
			else
			{
				ignoredLayers[layer1] &= ~(1 << layer2);
				ignoredLayers[layer2] &= ~(1 << layer1);
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return (ignoredLayers[layer1] & (1 << layer2)) != 0;
		}

		// ---- queries ----

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(origin, direction, distance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in ActiveColliders())
			{
				RaycastHit hit;
				if (InMask(c, layerMask) && c.Shape().Raycast(c, origin, dir, distance, out hit))
				{
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return CapsuleCastAll(origin, origin, radius, direction, distance, layerMask);
		}

		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			// the swept capsule is covered by sweeping spheres along its axis, at most one radius apart
			Vector3 sweep = direction.normalized * Mathf.Min(distance, MaxCast);
			// Unlike Unity's exact sweep, this sweeps at most 21 spheres along the capsule axis,
			// so gaps can appear between them. For example, ends 2 apart with radius 0.5 give
			// ceil(4) + 1 = 5 spheres. An infinite distance is cut to 10000. The hit distance runs
			// to the sweep core's point closest to the collider, not to where the shape first
			// touches it.
			int count = Mathf.Clamp(Mathf.CeilToInt(Vector3.Distance(point1, point2) / Mathf.Max(radius, 0.01f)), 0, 20) + 1;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in ActiveColliders())
			{
				if (!InMask(c, layerMask))
				{
					continue;
				}
				Shape shape = c.Shape();
				for (int i = 0; i < count; i++)
				{
					Vector3 start = count == 1 ? point1 : Vector3.Lerp(point1, point2, i / (float)(count - 1));
					Shape swept = Shape.Segment(start, start + sweep, radius);
					Vector3 onSweep, onShape;
					if (Shape.Distance(swept, shape, out onSweep, out onShape) <= radius + shape.radius + Skin)
					{
						RaycastHit hit = new RaycastHit();
						hit.collider = c;
						hit.point = onShape;
						hit.distance = Vector3.Distance(start, onSweep);
						Vector3 n = onSweep - onShape;
						hit.normal = n.sqrMagnitude > 1e-12f ? n.normalized : -direction.normalized;
						hits.Add(hit);
						break;
					}
				}
			}
			return hits.ToArray();
		}

		static bool InMask(Collider c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		internal static bool IsLive(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy && !Engine.IsPrefab(c);
		}

		static List<Collider> ActiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (IsLive(c))
				{
					list.Add(c);
				}
			}
			return list;
		}

		// ---- fixed step ----

		class Contact
		{
			public Collider a;
			public Collider b;
			public bool trigger;
			public Vector3 point;
			public Vector3 normal;  // from b toward a
		}

		struct Pair
		{
			public Collider a;
			public Collider b;
		}

		class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair x, Pair y)
			{
				return ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b);
			}

			public int GetHashCode(Pair p)
			{
				return RuntimeHelpers.GetHashCode(p.a) * 31 + RuntimeHelpers.GetHashCode(p.b);
			}
		}

		static bool IsDynamic(Rigidbody body)
		{
			return body != null && !body.isKinematic;
		}

		static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
			{
				if (body != null && body.gameObject.activeInHierarchy)
				{
					body.Integrate(dt);
				}
			}

			List<Collider> colliders = ActiveColliders();
			List<Shape> shapes = new List<Shape>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (Collider c in colliders)
			{
				Shape shape = c.Shape();
				shapes.Add(shape);
				bodies.Add(c.attachedRigidbody);
				Bounds box = shape.GetBounds();
				box.Expand(Skin * 2f);
				boxes.Add(box);
			}

			Dictionary<Pair, Contact> now = new Dictionary<Pair, Contact>(new PairComparer());
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Rigidbody ra = bodies[i];
					Rigidbody rb = bodies[j];
					if ((ra == null && rb == null) || ReferenceEquals(ra, rb))
					{
						continue;
					}
					if (!boxes[i].Intersects(boxes[j]))
					{
						continue;
					}
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer))
					{
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					// as in Unity: solid pairs collide only when one side is a non-kinematic body
					if (!trigger && !IsDynamic(ra) && !IsDynamic(rb))
					{
						continue;
					}
					Vector3 onA, onB;
					float gap = Shape.Distance(shapes[i], shapes[j], out onA, out onB) - shapes[i].radius - shapes[j].radius;
					if (gap > Skin)
					{
						continue;
					}
					Contact contact = new Contact();
					contact.a = a;
					contact.b = b;
					contact.trigger = trigger;
					Vector3 n = onA - onB;
					if (n.sqrMagnitude > 1e-12f)
					{
						contact.normal = n.normalized;
						contact.point = onB + contact.normal * shapes[j].radius;
					}
					else
					{
						// cores inside each other: the face of b's box nearest to a
						Bounds ba = shapes[i].GetBounds();
						Bounds bb = shapes[j].GetBounds();
						int axis = LeastOverlap(ba, bb, RigidbodyConstraints.None, out contact.normal);
						contact.point = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f;
						if (axis >= 0 && contact.normal[axis] != 0f)
						{
							contact.point[axis] = contact.normal[axis] > 0f ? bb.max[axis] : bb.min[axis];
							contact.normal = contact.normal.normalized;
						}
						else
						{
							contact.normal = Vector3.up;
						}
					}
					now[new Pair { a = a, b = b }] = contact;
					// Solid contacts are resolved only by pushing dynamic bodies out of each
					// other's axis-aligned bounding box along the least overlap and zeroing
					// velocity into it. Two dynamic bodies move half each. There is no bounce,
					// friction or mass, unlike Unity's solver.
					if (!trigger)
					{
						Bounds ba = shapes[i].GetBounds();
						Bounds bb = shapes[j].GetBounds();
						bool both = IsDynamic(ra) && IsDynamic(rb);
						if (IsDynamic(ra))
						{
							PushOut(ra, ba, bb, both ? 0.5f : 1f);
						}
						if (IsDynamic(rb))
						{
							PushOut(rb, bb, ba, both ? 0.5f : 1f);
						}
					}
				}
			}

			Dictionary<Pair, Contact> before = touching;
			touching = now;
			foreach (KeyValuePair<Pair, Contact> entry in now)
			{
				Send(entry.Value, before.ContainsKey(entry.Key) ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<Pair, Contact> entry in before)
			{
				if (!now.ContainsKey(entry.Key))
				{
					Send(entry.Value, "Exit");
				}
			}
		}

		// the axis (not frozen) along which mine leaves other with the least move; direction is that move's sign
		static int LeastOverlap(Bounds mine, Bounds other, RigidbodyConstraints frozen, out Vector3 direction)
		{
			RigidbodyConstraints[] flags = { RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ };
			int best = -1;
			float bestDepth = float.MaxValue;
			direction = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				if ((frozen & flags[axis]) != 0)
				{
					continue;
				}
				float up = other.max[axis] - mine.min[axis];
				float down = mine.max[axis] - other.min[axis];
				float depth = Mathf.Min(up, down);
				if (depth < bestDepth)
				{
					bestDepth = depth;
					best = axis;
					direction = Vector3.zero;
					direction[axis] = up <= down ? depth : -depth;
				}
			}
			return best;
		}

		// moves the body out of the other box along the axis of least overlap that is not frozen
		static void PushOut(Rigidbody body, Bounds mine, Bounds other, float share)
		{
			Vector3 move;
			int axis = LeastOverlap(mine, other, body.constraints, out move);
			if (axis < 0 || move[axis] == 0f)
			{
				return;
			}
			body.transform.position = body.transform.position + move * share;
			Vector3 v = body.velocity;
			if (v[axis] * move[axis] < 0f)
			{
				v[axis] = 0f;
				body.velocity = v;
			}
		}

		static void Send(Contact contact, string phase)
		{
			if (contact.trigger)
			{
				SendTo(contact.a, contact.b, "OnTrigger" + phase, contact.b);
				SendTo(contact.b, contact.a, "OnTrigger" + phase, contact.a);
				return;
			}
			// Each collision message carries a single contact point, whereas Unity may report
			// several for one collision.
			SendTo(contact.a, contact.b, "OnCollision" + phase, MakeCollision(contact.b, contact.a, contact.point, contact.normal));
			SendTo(contact.b, contact.a, "OnCollision" + phase, MakeCollision(contact.a, contact.b, contact.point, -contact.normal));
		}

		static Collision MakeCollision(Collider other, Collider self, Vector3 point, Vector3 normal)
		{
			Collision collision = new Collision();
			collision.collider = other;
			collision.rigidbody = other != null ? other.attachedRigidbody : null;
			ContactPoint cp = new ContactPoint();
			cp.point = point;
			cp.normal = normal;
			cp.thisCollider = self;
			cp.otherCollider = other;
			collision.contacts = new ContactPoint[] { cp };
			return collision;
		}

		// to the collider's object, and to its rigidbody's object when that is another one
		static void SendTo(Collider self, Collider other, string message, object arg)
		{
			if (self == null || !self.gameObject.activeInHierarchy)
			{
				return;
			}
			GameObject target = self.gameObject;
			Rigidbody body = self.attachedRigidbody;
			target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != target && body.gameObject.activeInHierarchy)
			{
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// A collider in world space: an oriented box, or a segment (a point for spheres) grown by a radius.
	internal class Shape
	{
		public bool box;
		public Vector3 center;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 half;
		public Vector3 a;
		public Vector3 b;
		public float radius;

		public static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
		{
			Shape s = new Shape();
			s.box = true;
			s.center = center;
			s.rotation = rotation;
			s.half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
			return s;
		}

		public static Shape Segment(Vector3 a, Vector3 b, float radius)
		{
			Shape s = new Shape();
			s.a = a;
			s.b = b;
			s.center = (a + b) * 0.5f;
			s.radius = radius;
			return s;
		}

		public Vector3 Axis(int i)
		{
			return rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
		}

		public Bounds GetBounds()
		{
			if (box)
			{
				Vector3 ext = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					Vector3 axis = Axis(i) * half[i];
					ext += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
				}
				return new Bounds(center, ext * 2f);
			}
			Bounds bounds = new Bounds(a, Vector3.one * radius * 2f);
			bounds.Encapsulate(new Bounds(b, Vector3.one * radius * 2f));
			return bounds;
		}

		// closest point of the core (the box, or the segment without its radius)
		public Vector3 ClosestCore(Vector3 p)
		{
			if (box)
			{
				Vector3 local = Quaternion.Inverse(rotation) * (p - center);
				local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
				return center + rotation * local;
			}
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f)
			{
				return a;
			}
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
		}

		// distance between the cores (radii not subtracted); 0 when they intersect
		public static float Distance(Shape s, Shape t, out Vector3 onS, out Vector3 onT)
		{
			if (s.box && t.box && BoxesOverlap(s, t))
			{
				onT = t.ClosestCore(s.center);
				onS = s.ClosestCore(onT);
				return 0f;
			}
			onS = s.center;
			onT = t.ClosestCore(onS);
			for (int i = 0; i < 40; i++)
			{
				Vector3 nextS = s.ClosestCore(onT);
				Vector3 nextT = t.ClosestCore(nextS);
				bool done = (nextS - onS).sqrMagnitude < 1e-12f && (nextT - onT).sqrMagnitude < 1e-12f;
				onS = nextS;
				onT = nextT;
				if (done)
				{
					break;
				}
			}
			return Vector3.Distance(onS, onT);
		}

		// separating axis test of two oriented boxes
		static bool BoxesOverlap(Shape s, Shape t)
		{
			List<Vector3> axes = new List<Vector3>();
			for (int i = 0; i < 3; i++)
			{
				axes.Add(s.Axis(i));
				axes.Add(t.Axis(i));
			}
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					Vector3 cross = Vector3.Cross(s.Axis(i), t.Axis(j));
					if (cross.sqrMagnitude > 1e-8f)
					{
						axes.Add(cross.normalized);
					}
				}
			}
			Vector3 d = t.center - s.center;
			foreach (Vector3 axis in axes)
			{
				if (Mathf.Abs(Vector3.Dot(d, axis)) > s.Extent(axis) + t.Extent(axis) + 0.001f)
				{
					return false;
				}
			}
			return true;
		}

		float Extent(Vector3 axis)
		{
			float e = 0f;
			for (int i = 0; i < 3; i++)
			{
				e += Mathf.Abs(Vector3.Dot(Axis(i), axis)) * half[i];
			}
			return e;
		}

		// direction must be normalized; a ray starting inside the shape does not hit it (as in Unity)
		public bool Raycast(Collider owner, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float t;
			Vector3 normal;
			bool found = box ? RayBox(origin, direction, out t, out normal) : RaySegment(origin, direction, out t, out normal);
			if (!found || t > maxDistance)
			{
				return false;
			}
			hit.collider = owner;
			hit.distance = t;
			hit.point = origin + direction * t;
			hit.normal = normal;
			return true;
		}

		bool RayBox(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
		{
			Quaternion inverse = Quaternion.Inverse(rotation);
			Vector3 o = inverse * (origin - center);
			Vector3 d = inverse * direction;
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			Vector3 localNormal = Vector3.zero;
			t = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (Mathf.Abs(o[i]) > half[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (-half[i] - o[i]) / d[i];
				float t2 = (half[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					localNormal = Vector3.zero;
					localNormal[i] = d[i] > 0f ? -1f : 1f;
				}
				tMax = Mathf.Min(tMax, t2);
			}
			if (tMin > tMax || tMin < 0f)
			{
				return false;
			}
			t = tMin;
			normal = rotation * localNormal;
			return true;
		}

		bool RaySegment(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
		{
			t = float.PositiveInfinity;
			normal = Vector3.zero;
			RaySphere(a, origin, direction, ref t, ref normal);
			RaySphere(b, origin, direction, ref t, ref normal);
			Vector3 axis = b - a;
			float len = axis.magnitude;
			if (len > 1e-6f)
			{
				Vector3 u = axis / len;
				Vector3 w = origin - a;
				Vector3 dp = direction - u * Vector3.Dot(direction, u);
				Vector3 wp = w - u * Vector3.Dot(w, u);
				float qa = Vector3.Dot(dp, dp);
				float qb = 2f * Vector3.Dot(dp, wp);
				float qc = Vector3.Dot(wp, wp) - radius * radius;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1e-12f && disc >= 0f && qc > 0f)
				{
					float tc = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
					float along = Vector3.Dot(w + direction * tc, u);
					if (tc >= 0f && tc < t && along >= 0f && along <= len)
					{
						t = tc;
						Vector3 p = origin + direction * tc;
						normal = (p - (a + u * along)).normalized;
					}
				}
			}
			return !float.IsPositiveInfinity(t);
		}

		void RaySphere(Vector3 c, Vector3 origin, Vector3 direction, ref float t, ref Vector3 normal)
		{
			Vector3 m = origin - c;
			float bq = Vector3.Dot(m, direction);
			float cq = Vector3.Dot(m, m) - radius * radius;
			if (cq <= 0f)
			{
				return;
			}
			float disc = bq * bq - cq;
			if (disc < 0f)
			{
				return;
			}
			float ts = -bq - Mathf.Sqrt(disc);
			if (ts >= 0f && ts < t)
			{
				t = ts;
				normal = (origin + direction * ts - c).normalized;
			}
		}
	}
}
