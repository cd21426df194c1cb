/*
 * Cycles the Projector material's _ShadowTex through frames: Start shows frame 0 at once, then a
 * repeating invoke advances one frame every 1/fps seconds.
 */
using UnityEngine;

[AddComponentMenu("Fluvio Example Project/Projectors/Animated Projector")]
[RequireComponent(typeof(Projector))]
public class AnimatedProjector : MonoBehaviour
{

	public Texture2D[] frames;

	public float fps = 30.0f;

	private int frameIndex;

	private Projector projector;

	void Start ()
	{
		projector = GetComponent<Projector> ();
		NextFrame ();

		InvokeRepeating ("NextFrame", 1/fps, 1/fps);
	}

	void NextFrame ()
	{
		projector.material.SetTexture ("_ShadowTex", frames[frameIndex]);
		// Modulo wraps the index, so with 4 frames the order runs 0, 1, 2, 3, 0.
		frameIndex = (frameIndex + 1) % frames.Length;
	}
}
