// Stand-in for Unity's engine: TextMesh and GUIText (they keep their text, nothing is drawn).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}
}
