// Stand-in for Unity's engine: AudioSource, AudioListener and AudioClip (play state only, no sound output).
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

	public class AudioClip : Object
	{
		internal float clipLength = 0f;

		// seconds; a blank clip has none
		public float length { get { return clipLength; } }
	}

	public class AudioSource : Behaviour
	{
		float vol = 1f;
		bool playing;

		public AudioClip clip;
		public bool bypassEffects;
		public float pitch = 1f;
		public float panLevel = 1f;
		public float spread;
		public float dopplerLevel = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public float time;

		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }

		// playing from Play() with a clip until Stop()
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = clip != null; time = 0f; }
		public void Stop() { playing = false; time = 0f; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
