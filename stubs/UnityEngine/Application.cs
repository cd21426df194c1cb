// Stand-in for Unity's engine: Application (scene loads at the end of the frame, platform Android, URLs printed).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8, Android = 11
	}

	public sealed class Application
	{
		/// <summary>
		/// This stub always reports Android, unlike Unity, which reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;

		public static int loadedLevel { get { return Runtime.loadedLevel; } }
		public static string loadedLevelName { get { return Runtime.loadedLevelName; } }
		public static int levelCount { get { return Runtime.scenes.Count; } }

		public static void LoadLevel(int index) { Runtime.RequestLoad(index, false); }
		public static void LoadLevel(string name)
		{
			for (int i = 0; i < Runtime.scenes.Count; i++)
				if (Runtime.scenes[i].Key == name) { Runtime.RequestLoad(i, false); return; }
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		public static void OpenURL(string url) { Debug.Write("OpenURL: " + url); }
		public static void ExternalEval(string script) { Debug.Write("ExternalEval: " + script); }
	}
}
