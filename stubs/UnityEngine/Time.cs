// Stand-in for the Unity engine: Time. Every frame is 0.02 s of game time, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal const float step = 0.02f;

		public static float timeScale = 1f;
		public static float deltaTime { get { return step * timeScale; } }
		public static float fixedDeltaTime { get { return step * timeScale; } }
		public static float time { get { return (float)now; } }
		public static int frameCount { get; private set; }

		internal static void Advance() {
			frameCount++;
			now += deltaTime;
		}

		internal static void Reset() {
			now = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
