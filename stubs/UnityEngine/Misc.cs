// Stand-in for the Unity engine: attributes, Gizmos and the Android Java bridge
// (AndroidJavaClass/AndroidJavaObject exist only on Android, so here they refuse to run).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ExecuteInEditMode : Attribute { }

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class AndroidJavaObject
	{
		protected AndroidJavaObject() { }

		protected static Exception Off() { return new PlatformNotSupportedException("AndroidJavaObject: Java is available only on Android"); }

		public void Call(string methodName, params object[] args) { throw Off(); }
		public T Call<T>(string methodName, params object[] args) { throw Off(); }
		public T Get<T>(string fieldName) { throw Off(); }
		public T GetStatic<T>(string fieldName) { throw Off(); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw Off(); }
	}
}

// Files name these namespaces in `using` directives and use none of their types; a namespace
// exists only through a type, so each holds one placeholder that nothing can use.
namespace UnityEngine.Advertisements { internal static class Placeholder { } }
namespace UnityEngine.UI.Extensions { internal static class Placeholder { } }
