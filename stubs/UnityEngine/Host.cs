// Stand-in for Unity's engine: the part Unity itself plays. The host program and the tests register scenes and
// prefabs, start scene 0, run frames, hand over taps, drags and typed text, and read what the screen shows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static List<string> Log = new List<string>();
		static readonly List<Func<IEnumerable<string>>> describers = new List<Func<IEnumerable<string>>>();

		// Build order = registration order; build() creates the scene's objects with new GameObject/AddComponent.
		public static void RegisterScene(string name, Action build)
		{
			Runtime.scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		// A GameObject outside every scene: it gets no messages and no load destroys it.
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name, false);
			Runtime.RegisterPrefab(go);
			return go;
		}

		public static void RegisterPrefab(string resourcesPath, GameObject prefab)
		{
			Resources.prefabs[Resources.Normalize(resourcesPath)] = prefab;
		}

		// Loads scene 0 within the first frame (no OnLevelWasLoaded for it, as in Unity at launch).
		public static void Start()
		{
			Runtime.RequestLoad(0, true);
			RunFrames(1);
		}

		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++) Runtime.RunFrame();
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-4));
		}

		// Screen pixels from the top left, as a user reads them; Input gets them from the bottom left. The finger stays
		// down for 0.1 s (5 frames), as a finger's tap does.
		public static void Tap(float x, float y)
		{
			Vector2 p = new Vector2(x, Screen.height - y);
			InputState.Press(p);
			RunFrames(5);
			InputState.Release(p);
			RunFrames(1);
		}

		public static void Drag(float x1, float y1, float x2, float y2)
		{
			const int steps = 5;
			InputState.Press(new Vector2(x1, Screen.height - y1));
			RunFrames(1);
			for (int i = 1; i <= steps; i++)
			{
				float f = (float)i / steps;
				InputState.Move(new Vector2(x1 + (x2 - x1) * f, Screen.height - (y1 + (y2 - y1) * f)));
				RunFrames(1);
			}
			InputState.Release(new Vector2(x2, Screen.height - y2));
			RunFrames(1);
		}

		public static void Type(string text) { GUI.TypedText = text; }

		public static void AddDescriber(Func<IEnumerable<string>> describer) { describers.Add(describer); }

		// The current scene, the IMGUI text the last frame drew, then each describer's lines.
		public static string Show()
		{
			List<string> lines = new List<string> { "scene: " + Runtime.loadedLevelName };
			lines.AddRange(GUI.LastFrameText);
			foreach (Func<IEnumerable<string>> d in describers.ToArray())
			{
				IEnumerable<string> more = null;
				try { more = d(); }
				catch (Exception e) { Debug.LogException(e); }
				if (more != null) lines.AddRange(more);
			}
			return string.Join("\n", lines);
		}

		// Destroys everything and clears scenes, prefabs, timers, input, the log and the clock. PlayerPrefs and describers stay.
		public static void Reset()
		{
			Runtime.ResetAll();
			Resources.prefabs.Clear();
			Screen.SetSize(Screen.DefaultWidth, Screen.DefaultHeight);
			InputState.Reset();
			GUI.Reset();
			Log.Clear();
		}
	}
}
