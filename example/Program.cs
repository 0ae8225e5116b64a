using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the first scene, runs the player loop for the number of
/// frames given as the argument (default 300) and prints what the game did.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		Scene.Setup();
		Host.LoadFirstScene();
		Host.Frames(frames);
		Console.WriteLine("ran " + frames + " frames of scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		return 0;
	}
}
