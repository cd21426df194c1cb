// Stand-in for Unity's engine: GUI, the immediate-mode GUI that OnGUI draws. Nothing is rendered.
// Controls answer the host's taps in GUI coordinates (pixels from the top-left, offset by Window,
// BeginGroup and BeginScrollView, clipped by them; a window in front hides what lies under it), and
// every text drawn in a frame is kept as a line "kind "text" [style] @x,y,w,h" for Host.Show().
// Typing rule: Host.Type queues GUI.TypedText. The text area that the last tap ended inside (counted
// by its order among the text areas drawn in a frame) takes the whole queued text as its new value;
// if none was tapped, or the tapped one is no longer drawn, the first text area drawn takes it. The
// text stays queued until some text area takes it.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		struct Area { public float ox, oy; public Rect clip; public int window; }

		static GUISkin defaultSkin;
		static GUISkin currentSkin;
		static Area current;
		static readonly List<Area> stack = new List<Area>();
		static List<string> frameText = new List<string>();

		// Windows, front first; each one's rect as last drawn; those drawn in this frame.
		static readonly List<int> windowOrder = new List<int>();
		static readonly Dictionary<int, Rect> windowRects = new Dictionary<int, Rect>();
		static readonly HashSet<int> windowsDrawn = new HashSet<int>();

		static int textAreasDrawn;
		static int focusedTextArea = -1;
		static readonly List<Rect> pressedControls = new List<Rect>();

		internal static List<string> LastFrameText = new List<string>();
		internal static string TypedText;

		public static GUISkin skin
		{
			get { if (currentSkin == null) currentSkin = DefaultSkin; return currentSkin; }
			set { currentSkin = value != null ? value : DefaultSkin; }
		}

		public static Color color = Color.white;

		static GUISkin DefaultSkin
		{
			get { if (defaultSkin == null) defaultSkin = new GUISkin { name = "Default" }; return defaultSkin; }
		}

		// ---- engine-internal frame hooks ----

		internal static void BeginFrame()
		{
			stack.Clear();
			current = new Area { ox = 0f, oy = 0f, clip = new Rect(0f, 0f, Screen.width, Screen.height), window = -1 };
			frameText = new List<string>();
			currentSkin = null;
			color = Color.white;
			textAreasDrawn = 0;
			if (InputState.down) pressedControls.Clear();
			GUILayout.BeginFrame();
			// A window not drawn in the last frame is gone.
			foreach (int id in new List<int>(windowRects.Keys))
				if (!windowsDrawn.Contains(id)) windowRects.Remove(id);
			windowOrder.RemoveAll(id => !windowRects.ContainsKey(id));
			windowsDrawn.Clear();
		}

		internal static void EndFrame()
		{
			LastFrameText = frameText;
			if (TypedText != null && textAreasDrawn > 0 && focusedTextArea >= textAreasDrawn) focusedTextArea = -1;
			stack.Clear();
		}

		internal static void Reset()
		{
			stack.Clear();
			frameText = new List<string>();
			LastFrameText = new List<string>();
			TypedText = null;
			focusedTextArea = -1;
			textAreasDrawn = 0;
			windowOrder.Clear(); windowRects.Clear(); windowsDrawn.Clear();
			pressedControls.Clear();
			currentSkin = null;
			color = Color.white;
		}

		// ---- controls ----

		public static void Label(Rect position, string text) { Label(position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style)
		{
			// A label with no text is listed when a style draws it (a bar, say), as a button with no text is.
			if (!string.IsNullOrEmpty(text) || (style != null && !string.IsNullOrEmpty(style.name))) Record("label", text, style, Abs(position));
		}

		public static void Box(Rect position, string text)
		{
			if (!string.IsNullOrEmpty(text)) Record("box", text, null, Abs(position));
		}

		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = Abs(position);
			Record("button", text, style, r);
			return TapEndsIn(r);
		}

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, text, null); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			Rect r = Abs(position);
			if (TapEndsIn(r)) value = !value;
			Record("toggle", text, style, r, value ? "on" : "off");
			return value;
		}

		// The value follows the finger while a press that began on the slider is held, and on its release.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect r = Abs(position);
			if ((InputState.held || InputState.up) && Hit(r, ToGui(InputState.pressPosition)) && r.width > 0f)
			{
				float t = (ToGui(InputState.mouse).x - r.x) / r.width;
				value = leftValue + (rightValue - leftValue) * Mathf.Clamp01(t);
			}
			if (Visible(r)) frameText.Add("slider " + value.ToString("0.###", CultureInfo.InvariantCulture) + " " + At(r));
			return value;
		}

		public static string TextArea(Rect position, string text)
		{
			Rect r = Abs(position);
			int index = textAreasDrawn++;
			if (TapEndsIn(r)) focusedTextArea = index;
			if (TypedText != null && (index == focusedTextArea || (focusedTextArea < 0 && index == 0)))
			{
				text = TypedText;
				TypedText = null;
			}
			Record("textarea", text ?? "", null, r);
			return text;
		}

		// ---- windows ----

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, null); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			// Windows lie on top of the plain controls, in screen GUI coordinates, whatever group encloses the call.
			if (!windowOrder.Contains(id)) windowOrder.Insert(0, id);
			windowRects[id] = clientRect;
			windowsDrawn.Add(id);
			Record("window", text, style, clientRect);
			Push(new Area { ox = clientRect.x, oy = clientRect.y, clip = Intersect(new Rect(0f, 0f, Screen.width, Screen.height), clientRect), window = id });
			try { if (func != null) func(id); }
			finally { Pop(); }
			return clientRect;
		}

		public static void BringWindowToFront(int windowID) { windowOrder.Remove(windowID); windowOrder.Insert(0, windowID); }
		public static void BringWindowToBack(int windowID) { windowOrder.Remove(windowID); windowOrder.Add(windowID); }

		// ---- groups and scroll views ----

		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			Rect r = Abs(position);
			if (!string.IsNullOrEmpty(text)) Record("group", text, style, r);
			Push(new Area { ox = r.x, oy = r.y, clip = Intersect(current.clip, r), window = current.window });
		}

		public static void EndGroup() { Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			Rect r = Abs(position);
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, System.Math.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, System.Math.Max(0f, viewRect.height - position.height));
			Push(new Area { ox = r.x - scrollPosition.x - viewRect.x, oy = r.y - scrollPosition.y - viewRect.y, clip = Intersect(current.clip, r), window = current.window });
			return scrollPosition;
		}

		public static void EndScrollView() { Pop(); }

		// ---- helpers (GUILayout uses Push/Pop for its areas) ----

		static void Push(Area a) { stack.Add(current); current = a; }
		internal static void PushGroup(Rect position)
		{
			Rect r = Abs(position);
			Push(new Area { ox = r.x, oy = r.y, clip = Intersect(current.clip, r), window = current.window });
		}
		internal static void Pop()
		{
			if (stack.Count == 0) return;
			current = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
		}

		static Rect Abs(Rect r) { return new Rect(r.x + current.ox, r.y + current.oy, r.width, r.height); }

		static Vector2 ToGui(Vector2 screenBottomLeft) { return new Vector2(screenBottomLeft.x, Screen.height - screenBottomLeft.y); }

		static Rect Intersect(Rect a, Rect b)
		{
			float x1 = System.Math.Max(a.xMin, b.xMin), y1 = System.Math.Max(a.yMin, b.yMin);
			float x2 = System.Math.Min(a.xMax, b.xMax), y2 = System.Math.Min(a.yMax, b.yMax);
			return new Rect(x1, y1, System.Math.Max(0f, x2 - x1), System.Math.Max(0f, y2 - y1));
		}

		static bool Visible(Rect r) { return r.Overlaps(current.clip); }

		// A window in front of the one being drawn (every window, for plain controls) hides the point.
		static bool Hidden(Vector2 p)
		{
			foreach (int id in windowOrder)
			{
				if (id == current.window) return false;
				Rect r;
				if (windowRects.TryGetValue(id, out r) && r.Contains(p)) return true;
			}
			return false;
		}

		static bool Hit(Rect r, Vector2 p) { return r.Contains(p) && current.clip.Contains(p) && !Hidden(p); }

		// As Unity's hot control: a release counts only on a control that the press began on while it was drawn.
		static bool TapEndsIn(Rect r)
		{
			if (InputState.down && Hit(r, ToGui(InputState.mouse))) pressedControls.Add(r);
			return InputState.up && Hit(r, ToGui(InputState.mouse)) && pressedControls.Contains(r);
		}

		static void Record(string kind, string text, GUIStyle style, Rect r, string value = null)
		{
			if (!Visible(r)) return;
			string line = kind + " \"" + (text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
			if (string.IsNullOrEmpty(text) && style != null && !string.IsNullOrEmpty(style.name)) line += " [" + style.name + "]";
			if (value != null) line += " " + value;
			frameText.Add(line + " " + At(r));
		}

		static string At(Rect r)
		{
			return "@" + (int)System.Math.Round(r.x) + "," + (int)System.Math.Round(r.y) + "," + (int)System.Math.Round(r.width) + "," + (int)System.Math.Round(r.height);
		}
	}
}
