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
		public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", m_Origin, m_Direction); }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = DefaultGravity;
		public const int DefaultRaycastLayers = -5;
		public static bool queriesHitTriggers = true;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }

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
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					if (d[i] == 0f) {
						if (o[i] < min[i] || o[i] > max[i]) miss = true;
						continue;
					}
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) miss = true;
				}
				if (miss || tmin < 0f || tmin > maxDistance) continue;
				Vector3 n = Vector3.zero;
				if (axis >= 0) n[axis] = d[axis] > 0f ? -1f : 1f;
				hits.Add(new RaycastHit { point = ray.GetPoint(tmin), normal = n, distance = tmin, collider = box });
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
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = Array.IndexOf(builtin, layerName);
			if (i >= 0) return i;
			int l;
			return userLayers.TryGetValue(layerName, out l) ? l : -1;
		}
		public static string LayerToName(int layer) {
			if (layer >= 0 && layer < builtin.Length) return builtin[layer];
			foreach (var kv in userLayers) if (kv.Value == layer) return kv.Key;
			return "";
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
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

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
	}

	public class Collision
	{
		public Collision(Collider collider) : this(collider, Vector3.zero) { }
		public Collision(Collider collider, Vector3 relativeVelocity) { this.collider = collider; this.relativeVelocity = relativeVelocity; }
		public Collider collider { get; }
		public Vector3 relativeVelocity { get; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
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
		public RigidbodyConstraints constraints;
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
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class Collider2D : Behaviour { public bool isTrigger; }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;
	}
	public class Collision2D
	{
		public Collision2D(Collider2D collider) { this.collider = collider; }
		public Collider2D collider { get; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
