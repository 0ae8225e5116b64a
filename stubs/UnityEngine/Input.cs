// Stand-in for the Unity engine: Input. The host sets the mouse and keys (UnityEngine.Host);
// the Down/Up states last for the one frame after they were set.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Touch[] current = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }

		/// <summary>After a frame: Down/Up end, began touches become stationary and ended ones go.</summary>
		internal static void EndFrame() {
			for (int i = 0; i < 3; i++) down[i] = up[i] = false;
			keysDown.Clear();
			List<Touch> next = new List<Touch>();
			foreach (Touch t in current) {
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t;
				n.phase = TouchPhase.Stationary;
				next.Add(n);
			}
			current = next.ToArray();
		}

		internal static void Reset() {
			for (int i = 0; i < 3; i++) held[i] = down[i] = up[i] = false;
			keysDown.Clear();
			current = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
