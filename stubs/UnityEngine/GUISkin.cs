// Stand-in for Unity's engine: GUISkin, a set of GUIStyles by name. A loaded skin is blank: asking it
// for a style name it does not hold creates a blank style of that name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUISkin() { }

		public GUIStyle FindStyle(string styleName)
		{
			GUIStyle s;
			return styles.TryGetValue(styleName ?? "", out s) ? s : null;
		}

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			if (s == null) { s = new GUIStyle { name = styleName ?? "" }; styles[s.name] = s; }
			return s;
		}
	}
}
