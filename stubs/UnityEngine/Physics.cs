// Stand-in for the Unity engine (Physics, Collider, BoxCollider, SphereCollider, CapsuleCollider, Rigidbody, Collision): queries answered from enabled colliders' world bounds; no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = -5;
		
		/// <summary>
		/// This is private and fixed at true here, so every query hits triggers, while Unity's
		/// Physics.queriesHitTriggers is public and can be turned off.
		/// </summary>
		static bool queriesHitTriggers = true;

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Object o in Lifecycle.FindLive(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled) continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				yield return c;
			}
		}

		static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.isTrigger && !queriesHitTriggers) continue;
				// As in the engine, a ray that starts inside a collider does not hit it.
				Bounds b = c.bounds;
				float d;
				// Hits come from the world axis-aligned bounds, unlike Unity, which tests the
				// collider's real shape, so a sphere is hit at its enclosing box.
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance) continue;
				RaycastHit hit = new RaycastHit();
				hit.m_Point = ray.GetPoint(d);
				hit.m_Distance = d;
				hit.m_Collider = c;
				// The normal is the reversed ray direction here, while Unity gives the surface
				// normal at the hit point.
				hit.m_Normal = -ray.direction;
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
			return hits;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			// Cast returns these sorted nearest first, while Unity's RaycastAll gives hits in no
			// set order.
			return Cast(ray, maxDistance, layerMask).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.bounds.SqrDistance(position) <= radius * radius) list.Add(c);
			}
			return list.ToArray();
		}
	}

	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		// World-space axis-aligned box around the collider's local shape.
		public virtual Bounds bounds
		{
			get { return WorldBounds(Vector3.zero, Vector3.zero); }
		}

		protected Bounds WorldBounds(Vector3 localCenter, Vector3 localSize)
		{
			Transform t = transform;
			Vector3 e = localSize * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(localCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = localCenter + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
				b.Encapsulate(t.TransformPoint(corner));
			}
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return WorldBounds(center, size); }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(r * 2f, r * 2f, r * 2f));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		// 0 = X, 1 = Y, 2 = Z axis.
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				float d = radius * 2f;
				Vector3 size = new Vector3(d, d, d);
				size[Mathf.Clamp(direction, 0, 2)] = Math.Max(height, d);
				return WorldBounds(center, size);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			// The transform moves at once here, while Unity applies MovePosition in the next
			// physics step.
			transform.position = position;
		}

		// No simulation: a force (as over one fixed step) changes the held velocity only.
		public void AddForce(Vector3 force)
		{
			if (isKinematic) return;
			velocity += force / Math.Max(mass, 1E-06f) * Time.fixedDeltaTime;
		}
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}
}
