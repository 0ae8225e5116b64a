// Stand-in for the Unity engine: Handheld, the phone's vibration; it prints, nothing vibrates.
using System;

namespace UnityEngine
{
	public class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}
}
