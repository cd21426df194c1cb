// Stand-in for Unity's engine: the old iPhone input API (iPhoneInput, iPhoneTouch, iPhoneTouchPhase,
// iPhoneOrientation). The game's screens simulate a touch from the mouse and write these statics
// themselves, so they are plain settable state; the engine does not fill them.
namespace UnityEngine
{
	public enum iPhoneTouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum iPhoneOrientation { Unknown = 0, LandscapeLeft = 3 }

	public class iPhoneTouch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 positionDelta;
		public float timeDelta;
		public int tapCount;
		public iPhoneTouchPhase phase;

		public iPhoneTouch() { }
	}

	public static class iPhoneInput
	{
		public static iPhoneTouch[] touches = new iPhoneTouch[0];
		public static int touchCount;
		public static bool multiTouchEnabled;
		public static iPhoneOrientation orientation;
	}
}
