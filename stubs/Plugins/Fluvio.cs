// Stand-in for the Fluvio fluid plug-in: its version string, the FluidEmitter's particle limit, and the distortion
// image effect (nothing is drawn).
using UnityEngine;

namespace ThinksquirrelSoftware.Fluvio
{
	public static class VersionInfo
	{
		public const string version = "stand-in";
	}
}

namespace ThinksquirrelSoftware.Fluvio.Emitters
{
	public class FluidEmitter : MonoBehaviour
	{
		public int maxParticles;
	}
}

public static class FluvioImageEffects
{
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
	}
}
