/*
 * Plays the attached audio and fires five emitters in bursts about 0.4 seconds apart overall. The
 * object is destroyed two seconds later. At least five emitters are needed.
 */
using UnityEngine;
using System.Collections;

public class LevelUpEffect : MonoBehaviour
{

	public ParticleEmitter[] particles;

	public void Start()
	{
		StartCoroutine(Execute());
	}

	public IEnumerator Execute()
	{
		audio.Play();
		particles[0].Emit();
		particles[2].Emit();
		particles[1].Emit();
		yield return new WaitForSeconds(0.1f);
		particles[3].Emit();
		yield return new WaitForSeconds(0.1f);
		particles[4].Emit();
		particles[1].Emit();
		yield return new WaitForSeconds(0.2f);
		particles[1].Emit();
		Destroy(this.gameObject, 2);
	}
}
