// Stand-in for Unity's engine: GUIStyle. Draws nothing; a style is known by its name, and a string
// where a style is wanted names a style of the current GUI.skin.
namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";

		public GUIStyle() { }

		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}
}
