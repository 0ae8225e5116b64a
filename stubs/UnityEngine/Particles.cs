// Stand-in for the Unity engine: particles (ParticleSystem and the legacy emitters). Nothing is
// emitted or drawn: a system knows how long it has played, an emitter whether it emits.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float startedAt;

		/// <summary>Seconds since it was last enabled (it plays on awake), from Time.time.</summary>
		public float time { get { return Time.time - startedAt; } }

		void OnEnable() { startedAt = Time.time; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 worldVelocity;
	}

	public class EllipsoidParticleEmitter : ParticleEmitter { }
}
