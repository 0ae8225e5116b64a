using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using GooglePlayGames;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Starts the game for a test as the player would: the first scene built by the example's Scene,
/// with its own data folder, so every test begins from a first launch unless it keeps the data.
/// </summary>
public static class Play
{
	public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	/// <summary>The game's static fields as a new process has them, put back at every start.</summary>
	static readonly List<(FieldInfo field, object value)> statics = new List<(FieldInfo, object)>();

	static Play() {
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		foreach (Type t in typeof(CGameSystemManager).Assembly.GetTypes()) {
			if (t.IsGenericTypeDefinition) continue;
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, f.GetValue(null)));
		}
	}

	/// <summary>Wipes the saved data (unless keepData), resets the stand-ins and loads the scene.</summary>
	public static void Start(string scene = null, int frames = 3, bool keepData = false) {
		if (!keepData && Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
		Host.Reset();
		foreach ((FieldInfo field, object value) in statics) field.SetValue(null, value);
		AudioListener.pause = false;
		PhotonHost.Reset();
		GarageInappManager.Reset();
		BannerView.Reset();
		PlayGamesPlatform.Reset();
		Scene.Setup();
		Host.LoadFirstScene();
		Host.Frames(frames);
		if (scene != null) {
			UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
			Host.Frames(frames);
		}
	}

	public static GameObject Find(string path) { return GameObject.Find(path); }

	/// <summary>Presses and releases the HUD button at that UICamera path, one frame each.</summary>
	public static void Press(string uiPath) {
		Vector3 p = Scene.ScreenOf(uiPath);
		Host.MouseDown(p);
		Host.Frame();
		Host.MouseUp(p);
		Host.Frame();
	}

	public static string Saved { get { return File.ReadAllText(Scene.DocumentsPath("Playerdata.dat")); } }
}
