/*
 * Animates the renderer's main texture: Start loads every Texture2D in one resource folder, and
 * each Update picks a frame from elapsed time.
 */
using UnityEngine;

public class TextureSwapAnimator : MonoBehaviour
{
    private Texture2D[] frames;
    private Object[] frame_objs;
	
    //Controls the speed of the animation
	private float framesPerSecond = 30.0f;

	void Start() 
    {
        frame_objs = Resources.LoadAll("MovieFrames/underwater_loop", typeof(Texture2D));

	}
	
	void Update()
    {
        if (frame_objs == null)
        {
            return;
        }

        // At 2.5 s and 30 fps this gives 75; with 40 frames, 75 % 40 picks frame 35.
        int frameIndex = (int)(Time.time*framesPerSecond);
		frameIndex %= frame_objs.Length;

		if (frameIndex>frame_objs.Length-1)
		{
			frameIndex-=frame_objs.Length;
		}

		renderer.material.mainTexture = frame_objs[frameIndex] as Texture2D;
	}

}
