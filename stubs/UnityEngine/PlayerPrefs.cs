// Stand-in for the Unity engine: PlayerPrefs, kept in persistentDataPath/PlayerPrefs.json and
// written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string[]> Values() {
			if (values != null) return values;
			values = new Dictionary<string, string[]>();
			try {
				if (File.Exists(FilePath)) values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? values;
			} catch (JsonException e) {
				Debug.LogWarning("PlayerPrefs: unreadable file, starting empty: " + e.Message);
			}
			return values;
		}

		static void Set(string key, string type, string value) {
			Values()[key] = new[] { type, value };
			Save();
		}
		static string Get(string key, string type) {
			return Values().TryGetValue(key, out string[] v) && v.Length == 2 && v[0] == type ? v[1] : null;
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values())); }

		/// <summary>Forgets what was read, so the next call reads the file again (Host.Reset).</summary>
		internal static void Reset() { values = null; }
	}
}
