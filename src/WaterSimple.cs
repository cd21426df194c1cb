/*
 * Each frame, including in the editor, writes a wave offset and two wave matrices into the
 * renderer's material. It skips the frame when there is no renderer or material.
 */
using UnityEngine;
 
[ExecuteInEditMode]
public class WaterSimple : MonoBehaviour
{
	void Update ()
    {
		if (!renderer)
			return;
		// Writing to sharedMaterial changes every renderer that uses this material.
		Material mat = renderer.sharedMaterial;
		if (!mat)
			return;
			
        Vector4 v = new Vector4(2, 2, 2, 2);
 
        // Mathf.Repeat(2, 1) wraps 2 to 0, so every component of the offset is 0.
        Vector4 offset4 = new Vector4
        (
            Mathf.Repeat(v.x, 1),
            Mathf.Repeat(v.y, 1),
            Mathf.Repeat(v.z, 1),
            Mathf.Repeat(v.w, 1)
        );
        mat.SetVector("_WaveOffset", offset4);
 
        Vector3 waveScale4 = new Vector4(1, 1, 1, 1);
        Matrix4x4 waveMatrix = Matrix4x4.TRS(new Vector3(offset4.x, offset4.y, 0), Quaternion.identity, waveScale4);
        mat.SetMatrix("_WaveMatrix", waveMatrix);
 
        // The second matrix uses the z and w offsets and 0.45 of the scale.
        waveMatrix = Matrix4x4.TRS(new Vector3(offset4.z, offset4.w, 0), Quaternion.identity, waveScale4 * 0.45f);
        mat.SetMatrix("_WaveMatrix2", waveMatrix);
    }
}
