// Stand-in for Unity's engine: Screen (size set by the host, default 960 x 640; a landscape phone).
namespace UnityEngine
{
	public sealed class Screen
	{
		internal const int DefaultWidth = 960, DefaultHeight = 640;
		static int w = DefaultWidth, h = DefaultHeight;

		public static int width { get { return w; } }
		public static int height { get { return h; } }

		internal static void SetSize(int width, int height) { w = width; h = height; }
	}
}
