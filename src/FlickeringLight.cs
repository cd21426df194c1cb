/*
 * Keeps moving the light's range toward random targets near its starting range, so it flickers for
 * as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class FlickeringLight : MonoBehaviour
{

	public Light myLight;

	private float maxRange, minRange, curRange;

	public void Awake()
	{
		maxRange = myLight.range + 1;
		curRange = myLight.range;
		// The target window runs from the original range plus 1, down by 3. A range of 5 gives
		// targets between 3 and 6.
		minRange = maxRange - 3;

		if (minRange < 0)
			minRange = 0;

		StartCoroutine(Flicker());
	}

	public IEnumerator Flicker()
	{
        float targetRange = Random.Range(minRange, maxRange);
        bool done = false;
		while (!done)
		{
			curRange = Mathf.Lerp(curRange, targetRange, Random.Range(0.2f, 0.6f));
			myLight.range = curRange;
			done = Mathf.Abs(targetRange - curRange) < 0.25f;
			yield return null;
		}
        // Each run ends by starting a new coroutine, so the flicker never stops.
        FlickerReCall();

    }

	public void FlickerReCall() 
	{
		
		StartCoroutine(Flicker());
	}
}
