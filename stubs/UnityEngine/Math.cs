// Stand-in for the Unity engine: math types. SKELETON, to be filled in.
namespace UnityEngine
{
	public struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }
	public struct Quaternion { public float x, y, z, w; }
}
