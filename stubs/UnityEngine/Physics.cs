// Stand-in for the Unity engine: physics types (Ray, RaycastHit, Physics, LayerMask, colliders,
// Collision, Rigidbody, 2D colliders). Not simulated: Rigidbody keeps its state, the host delivers
// trigger and collision messages, and Physics.Raycast tests the world boxes of BoxColliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = DefaultGravity;
		public const int DefaultRaycastLayers = -5;
		public static bool queriesHitTriggers = true;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }

		/// <summary>Every active, enabled BoxCollider whose world box the ray enters within maxDistance, nearest first.
		/// Rotation is ignored; a ray that starts inside a box does not hit it (as in Unity).</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 o = ray.origin, d = ray.direction;
			if (d.sqrMagnitude == 0f) return hits.ToArray();
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>()) {
				if (box == null || !box.enabled || !box.gameObject.activeInHierarchy) continue;
				if (box.isTrigger && !queriesHitTriggers) continue;
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Bounds b = box.bounds;
				Vector3 min = b.min, max = b.max;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					if (d[i] == 0f) {
						if (o[i] < min[i] || o[i] > max[i]) miss = true;
						continue;
					}
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) tmin = t1;
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) miss = true;
				}
				if (miss || tmin < 0f || tmin > maxDistance) continue;
				hits.Add(new RaycastHit { point = ray.GetPoint(tmin), distance = tmin, collider = box });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>User layers (8 to 31) by name; set by the host as the project's tag manager would.</summary>
		public static readonly Dictionary<string, int> userLayers = new Dictionary<string, int>();
		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = Array.IndexOf(builtin, layerName);
			if (i >= 0) return i;
			int l;
			return userLayers.TryGetValue(layerName, out l) ? l : -1;
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), Vector3.Scale(size, s));
			}
		}
	}

	public class CapsuleCollider : Collider { }

	public class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	/// <summary>Keeps its state; forces are summed into <see cref="force"/> and not integrated.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 force;
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode) {
			switch (mode) {
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
				case ForceMode.Acceleration: force += f * mass; break;
				default: force += f; break;
			}
		}
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }
	public class Collision2D
	{
		public Collider2D collider { get; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
