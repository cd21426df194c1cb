/*
 * Base for camera image effects. Start disables the component when image effects or the shader are
 * unsupported. The material property builds one hidden material from the shader on first use, and
 * OnDisable destroys it.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
[AddComponentMenu("")]
public class FluvioImageEffectBase : MonoBehaviour {
	public Shader shader;
	private Material m_Material;
	
	// Called when start
	protected virtual void Start () 
	{
		// Check Shader
		if( !SystemInfo.supportsImageEffects )
		{
			enabled = false;
			return;
		}
		
		if( !shader || !shader.isSupported )
        {
            enabled = false;
        }
	}
	protected Material material 
	{
		get {
			// A destroyed material compares equal to null in Unity, so the first access after
			// OnDisable builds a new one.
			if( m_Material == null ) {
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}
	
	// Called when the effect is disabled
	protected virtual void OnDisable() 
	{
		if( m_Material ) {
            DestroyImmediate(m_Material);
		}
	}
}
