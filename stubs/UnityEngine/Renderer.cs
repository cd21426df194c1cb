// Stand-in for Unity's engine: Renderer, MeshRenderer and TrailRenderer; they keep their material and flag, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		int instancedFor;

		// reading it gives this renderer its own copy of the shared material, as in the engine
		// (a renderer copied by Instantiate shares the material until it makes its own)
		public Material material
		{
			get
			{
				if (instancedFor != GetInstanceID())
				{
					shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material();
					instancedFor = GetInstanceID();
				}
				return shared;
			}
			set { shared = value; instancedFor = GetInstanceID(); }
		}

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; instancedFor = 0; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }
}
