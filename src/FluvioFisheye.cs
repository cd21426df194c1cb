using UnityEngine;

[AddComponentMenu("Fluvio Example Project/Image Effects/Fisheye")]
public class FluvioFisheye : FluvioImageEffectBase
{
	public float strengthX = 0.05f;
	public float strengthY = 0.05f;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		float oneOverBaseSize = 1.0f / 6.4f; // to keep values more like in the old version of fisheye
		float widthOverHeight = (1.0f * source.width) / (1.0f * source.height);

		// X is scaled by aspect so horizontal and vertical distortion match on screen; 0.05 at
		// 16:9 gives about 0.0139 for X and 0.0078 for Y.
		material.SetVector ("intensity", new Vector4 (strengthX * widthOverHeight * oneOverBaseSize, strengthY * oneOverBaseSize, strengthX * widthOverHeight * oneOverBaseSize, strengthY * oneOverBaseSize));

		Graphics.Blit (source, destination, material);
	}
}
