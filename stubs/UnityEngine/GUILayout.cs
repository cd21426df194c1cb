// Stand-in for Unity's engine: GUILayout, the automatic-layout GUI. Inside BeginArea the controls are
// stacked top to bottom, each one row of the area's width and a fixed height.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayout
	{
		const float RowHeight = 20f;

		struct LayoutArea { public float width, y; }
		static readonly List<LayoutArea> areas = new List<LayoutArea>();

		internal static void BeginFrame() { areas.Clear(); }

		public static void BeginArea(Rect screenRect)
		{
			GUI.PushGroup(screenRect);
			areas.Add(new LayoutArea { width = screenRect.width, y = 0f });
		}

		public static void EndArea()
		{
			if (areas.Count > 0) areas.RemoveAt(areas.Count - 1);
			GUI.Pop();
		}

		public static void Label(string text) { GUI.Label(NextRow(), text); }

		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			return GUI.HorizontalSlider(NextRow(), value, leftValue, rightValue);
		}

		static Rect NextRow()
		{
			if (areas.Count == 0) areas.Add(new LayoutArea { width = Screen.width, y = 0f });
			LayoutArea a = areas[areas.Count - 1];
			Rect r = new Rect(0f, a.y, a.width, RowHeight);
			a.y += RowHeight;
			areas[areas.Count - 1] = a;
			return r;
		}
	}
}
