// Stand-in for Unity's engine: TextMesh and GUIText (they keep their text, nothing is drawn).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material;
		public Color color = Color.white;
	}
}
