/*
 * Twirl image effect that also runs in edit mode: each rendered frame passes the base material
 * plus angle, center and radius to a shared distortion helper.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Fluvio Example Project/Image Effects/Twirl")]
public class FluvioTwirlEffect : FluvioImageEffectBase
{
	public Vector2 radius = new Vector2(0.3f, 0.3f);
	public float angle = 50;
	public Vector2 center = new Vector2(0.5f, 0.5f);
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		FluvioImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}
}
