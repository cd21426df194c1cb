// Stand-in for Unity's engine: Input (mouse and touch state), Touch, TouchPhase. The host's taps and
// drags (through InputState) become both the mouse button 0 and one touch with fingerId 0, in screen
// pixels from the bottom-left, as on a phone.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return new Vector3(InputState.mouse.x, InputState.mouse.y, 0f); } }
		public static bool GetMouseButton(int button) { return button == 0 && InputState.held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && InputState.down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && InputState.up; }

		public static int touchCount { get { return InputState.hasTouch ? 1 : 0; } }
		public static Touch[] touches { get { return InputState.hasTouch ? new Touch[] { InputState.touch } : new Touch[0]; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	// Engine-internal: the host feeds it, the frame loop calls EndFrame at the very end of every frame.
	internal static class InputState
	{
		const float FrameTime = 1f / 50f;

		internal static Vector2 mouse;
		internal static bool held, down, up;
		internal static Vector2 pressPosition;
		internal static bool hasTouch;
		internal static Touch touch;
		static int framesSinceChange;

		internal static void Press(Vector2 p)
		{
			mouse = p; pressPosition = p;
			held = true; down = true;
			hasTouch = true;
			touch = new Touch { fingerId = 0, position = p, deltaPosition = Vector2.zero, deltaTime = 0f, phase = TouchPhase.Began };
			framesSinceChange = 0;
		}

		internal static void Move(Vector2 p)
		{
			mouse = p;
			if (!hasTouch) return;
			Touch t = touch;
			t.deltaPosition = p - t.position;
			t.position = p;
			t.deltaTime = System.Math.Max(1, framesSinceChange) * FrameTime;
			// A touch that began and moved before any frame saw it still reports Began.
			if (t.phase != TouchPhase.Began) t.phase = TouchPhase.Moved;
			touch = t;
			framesSinceChange = 0;
		}

		internal static void Release(Vector2 p)
		{
			mouse = p;
			held = false; up = true;
			if (!hasTouch) return;
			Touch t = touch;
			t.deltaPosition = p - t.position;
			t.position = p;
			t.deltaTime = System.Math.Max(1, framesSinceChange) * FrameTime;
			t.phase = TouchPhase.Ended;
			touch = t;
			framesSinceChange = 0;
		}

		internal static void EndFrame()
		{
			down = false; up = false;
			framesSinceChange++;
			if (!hasTouch) return;
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) { hasTouch = false; return; }
			Touch t = touch;
			t.phase = TouchPhase.Stationary;
			t.deltaPosition = Vector2.zero;
			touch = t;
		}

		// Clears the input (mouse, touch and the iPhoneInput statics the screens keep).
		internal static void Reset()
		{
			mouse = Vector2.zero; pressPosition = Vector2.zero;
			held = down = up = false;
			hasTouch = false; touch = new Touch();
			framesSinceChange = 0;
			iPhoneInput.touches = new iPhoneTouch[0];
			iPhoneInput.touchCount = 0;
			iPhoneInput.multiTouchEnabled = false;
			iPhoneInput.orientation = iPhoneOrientation.Unknown;
		}
	}
}
