/*
 * At start, each listed material is moved to render queue 3001, just after Unity's transparent
 * queue.
 */
using UnityEngine;

public class SpecialRendering : MonoBehaviour
{
	public Material[] materialsToRenderAtXRay;
	public void Start()
	{
        foreach (Material materialToRenderAtXRay in materialsToRenderAtXRay)
        {
		    materialToRenderAtXRay.renderQueue = 3001;
        }
	}
}
