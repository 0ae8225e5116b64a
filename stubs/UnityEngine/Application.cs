// Stand-in for the Unity engine: Application. It plays the editor's Play mode on Windows; the data
// folders are under GAME_DATA_DIR (default: "game-data" in the system temp folder).
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static bool runInBackground { get; set; }

		static string Root() {
			string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-data");
			return Path.GetFullPath(dir).Replace('\\', '/').TrimEnd('/');
		}
		static string Folder(string name) {
			string p = Root() + "/" + name;
			Directory.CreateDirectory(p);
			return p;
		}
		public static string dataPath { get { return Folder("Assets"); } }
		public static string persistentDataPath { get { return Folder("persistent"); } }

		/// <summary>
		/// The URL is only written to the console here; Unity opens it in the system browser or
		/// handler.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }
		public static void Quit() {
			Console.WriteLine("Application.Quit");
			Host.QuitRequested = true;
			Loop.Broadcast("OnApplicationQuit", null, false);
		}

		public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }
	}
}
