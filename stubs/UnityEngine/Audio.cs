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
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;

		public bool isPlaying {
			get {
				if (clip is null || float.IsNegativeInfinity(startedAt)) return false;
				return loop || (Time.time - startedAt) * System.Math.Abs(pitch) < clip.length;
			}
		}

		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = float.NegativeInfinity; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}
}
