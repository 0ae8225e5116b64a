// Stand-in for the Unity engine: particles (ParticleSystem and the legacy emitters). Nothing is
// emitted or drawn: they keep whether they play or emit, and the settings the game sets.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float startedAt = float.NegativeInfinity;
		bool playing;

		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 1f;

		public bool isPlaying { get { return playing && (loop || time < duration); } }
		public bool isStopped { get { return !isPlaying; } }

		/// <summary>Seconds since Play (or since it was enabled, with playOnAwake), from Time.time.</summary>
		public float time { get { return playing ? Time.time - startedAt : 0f; } }

		void OnEnable() { if (playOnAwake) Play(); }

		public void Play() { startedAt = Time.time; playing = true; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
		public int particleCount { get { return 0; } }
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}

	public class EllipsoidParticleEmitter : ParticleEmitter { }
}
