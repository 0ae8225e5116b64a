using UnityEngine;

/// <summary>
/// Builds the scenes' objects in code, as the scene files would in Unity, and registers the
/// prefabs that the game loads by path.
/// </summary>
public static class Scene
{
	public static readonly string[] BuildList = { "main2" };

	public static void Setup()
	{
		Host.Reset();
		Host.Scenes.Clear();
		Host.Scenes.AddRange(BuildList);
		Host.SceneBuilder = Build;
	}

	static void Build(string name)
	{
		if (name == "main2") {
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
		}
	}
}
