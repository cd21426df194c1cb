// Stand-in for Unity's engine: Camera, Light and Projector components (state only, nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		// the first enabled camera on an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public class Light : Behaviour
	{
		public float range = 10f;
	}

	public class Projector : Behaviour
	{
		public Material material;
	}
}
