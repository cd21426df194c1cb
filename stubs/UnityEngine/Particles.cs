// Stand-in for Unity's engine: the legacy ParticleEmitter and the ParticleSystem (particle counts and play state only, nothing is simulated or drawn).
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		int count;

		// particles emitted by the Emit calls
		public int particleCount { get { return count; } }

		public void Emit() { count += Mathf.RoundToInt(Random.Range(minEmission, maxEmission)); }
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		bool playing;
		int count;

		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return count; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Emit(int n) { if (n > 0) count += n; }
	}
}
