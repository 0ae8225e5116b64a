// Stand-in for the Unity engine: audio (AudioSource, AudioClip, AudioListener). Nothing is heard:
// a source keeps its clip and settings, and plays for the clip's length (1 s unless set) from
// UnityEngine.Time.time, read when asked.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		float startedAt = float.NegativeInfinity;

		public AudioClip clip;
		public bool mute;
		public bool loop;

		public bool isPlaying {
			get {
				if (clip is null || float.IsNegativeInfinity(startedAt)) return false;
				return loop || Time.time - startedAt < clip.length;
			}
		}

		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = float.NegativeInfinity; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
