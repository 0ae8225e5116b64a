// Stand-in for the Unity engine: input. SKELETON, to be filled in.
namespace UnityEngine
{
	public enum KeyCode { None, Escape }
	public struct Touch { }
}
