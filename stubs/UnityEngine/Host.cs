// Stand-in for the Unity engine: the host side, what Unity's editor and player loop do.
// Used only by example/ and tests/; nothing in src/ calls it.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Build list of scenes, index 0 first. Kept by Reset.</summary>
		public static List<string> Scenes = new List<string>();
		/// <summary>Called with the scene name each time a scene is loaded, to build its objects. Awake and
		/// OnEnable of what it builds run after it returns, as in a scene load. Kept by Reset.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>The Script Execution Order setting: an order number by script type, lower first, 0 by
		/// default; scripts with equal numbers run in the order their objects were made. Kept by Reset.</summary>
		public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
		/// <summary>Errors and exceptions logged through Debug since the last Reset.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>Loads build index 0, as the player does when it starts.</summary>
		public static void LoadFirstScene() { SceneManager.Load(Scenes[0]); }

		/// <summary>One player-loop frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate,
		/// end-of-frame coroutines, destroys, then scene loads.</summary>
		public static void Frame() { Loop.Frame(); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Loop.Frame(); }

		/// <summary>Destroys every object (DontDestroyOnLoad ones and prefabs too) without messages, and
		/// resets time, input, the active scene, coroutines, invokes, Resources and the log.
		/// PlayerPrefs stay on disk and are read again.</summary>
		public static void Reset() {
			Loop.Clear();
			Resources.Reset();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Application.runInBackground = false;
			Errors.Clear();
			QuitRequested = false;
		}

		/// <summary>A new empty prefab, named after the last part of path, registered at path.</summary>
		public static GameObject Prefab(string path) {
			bool was = Loop.deferring;
			Loop.deferring = true;
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.prefab = true;
			Loop.deferring = was;
			Resources.prefabs[path] = go;
			return go;
		}

		/// <summary>Sends OnApplicationFocus(focus) to every active MonoBehaviour.</summary>
		public static void Focus(bool focus) { Loop.Broadcast("OnApplicationFocus", focus, true); }

		public static void MouseDown(Vector3 screenPos) { Input.mousePosition = screenPos; Input.held[0] = true; Input.down[0] = true; }
		public static void MouseUp(Vector3 screenPos) { Input.mousePosition = screenPos; Input.held[0] = false; Input.up[0] = true; }
		public static void MouseHold(Vector3 screenPos, bool held) { Input.mousePosition = screenPos; Input.held[0] = held; }
		public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }
	}
}
