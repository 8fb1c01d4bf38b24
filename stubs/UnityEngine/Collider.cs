// Stand-in for Unity 4 colliders (engine): box, sphere, capsule and mesh colliders as world-space shapes for rays and contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Collider()
		{
			Physics.EnsureRegistered();
		}

		// the Rigidbody on this object or the nearest parent
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get { return Shape().GetBounds(); }
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return Physics.IsLive(this) && Shape().Raycast(this, ray.origin, ray.direction.normalized, distance, out hitInfo);
		}

		internal virtual Shape Shape()
		{
			return BoxShape(Vector3.zero, Vector3.one);
		}

		internal Shape BoxShape(Vector3 center, Vector3 size)
		{
			Vector3 scale = transform.lossyScale;
			return UnityEngine.Shape.Box(transform.TransformPoint(center), transform.rotation, Vector3.Scale(size * 0.5f, scale));
		}

		internal float MaxScale(int skipAxis)
		{
			Vector3 scale = transform.lossyScale;
			float max = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (i != skipAxis)
				{
					max = Mathf.Max(max, Mathf.Abs(scale[i]));
				}
			}
			return max;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Shape Shape()
		{
			return BoxShape(center, size);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Shape Shape()
		{
			Vector3 c = transform.TransformPoint(center);
			return UnityEngine.Shape.Segment(c, c, radius * MaxScale(-1));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;  // 0 = X, 1 = Y, 2 = Z

		internal override Shape Shape()
		{
			float r = radius * MaxScale(direction);
			Vector3 axis = Vector3.zero;
			axis[direction] = 1f;
			Vector3 worldAxis = transform.rotation * axis;
			float halfLength = Mathf.Abs(height * transform.lossyScale[direction]) * 0.5f;
			float halfSegment = Mathf.Max(0f, halfLength - r);
			Vector3 c = transform.TransformPoint(center);
			return UnityEngine.Shape.Segment(c - worldAxis * halfSegment, c + worldAxis * halfSegment, r);
		}
	}

	// the box around its MeshFilter's mesh, else a unit box
	public class MeshCollider : Collider
	{
		/// <summary>
		/// Rays and contacts meet this box even where the mesh has no surface, while Unity tests
		/// the mesh's own triangles.
		/// </summary>
		internal override Shape Shape()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null)
			{
				Bounds local = filter.sharedMesh.bounds;
				return BoxShape(local.center, local.size);
			}
			return BoxShape(Vector3.zero, Vector3.one);
		}
	}
}
