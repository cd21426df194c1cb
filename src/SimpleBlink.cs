/*
 * Makes the object's renderer flash while its alpha fades, using two coroutines that run together
 * from OnEnable until the object is disabled. BlinkAnimation shows the renderer for blink_speed
 * seconds, then hides it for three quarters of that, restoring default_alpha while it is hidden.
 * FadeAnimation lowers alpha by fade_speed every 0.1 s and wraps back to default_alpha once it
 * reaches zero.
 */
using UnityEngine;
using System.Collections;

public class SimpleBlink : MonoBehaviour {
	
	private float default_alpha; // alpha to be sure back to it after blink
	public float blink_speed = 0.25f; 
	public float fade_speed = 0.05f; // the higher, the faster
	
	void Awake() {
		// The alpha the blink restores each cycle, read once, before OnEnable's fade takes its
		// first step.
		default_alpha = renderer.material.color.a;
	}
	
	void Start () {
	}
	
	/// <summary>
	/// Started by name so that the string-based StopCoroutine calls in OnDisable and StopBlink can
	/// stop them.
	/// </summary>
	void OnEnable() {
		StartCoroutine ("BlinkAnimation");		
		StartCoroutine ("FadeAnimation");		
	}
	
	void OnDisable() {
		StopCoroutine ("BlinkAnimation");
		StopCoroutine ("FadeAnimation");
	}
	
	public void StopBlink() {
		StopCoroutine ("BlinkAnimation");
		StopCoroutine ("FadeAnimation");
		renderer.material.color = new Color(renderer.material.color.r, 
						                    renderer.material.color.g, 
											renderer.material.color.b, default_alpha);	
		// Deactivating also runs OnDisable, so the next OnEnable restarts both coroutines.
		gameObject.SetActive(false);
	}
	
	public IEnumerator BlinkAnimation() {
		while (true) {
			renderer.enabled = true;
			yield return new WaitForSeconds(blink_speed);
			renderer.enabled = false;
			
			Color finalColor = new Color(renderer.material.color.r, 
						                 renderer.material.color.g, 
				 						 renderer.material.color.b, 
										 default_alpha);
			renderer.material.color = finalColor;
			
			// With blink_speed 0.25 each cycle is 0.25 s shown and 0.1875 s hidden.
			yield return new WaitForSeconds(blink_speed*0.75f);
		}
	}
	
	
	public IEnumerator FadeAnimation() {
		while (true) {	
			Color finalColor = new Color(renderer.material.color.r, 
						                 renderer.material.color.g, 
										 renderer.material.color.b, 
			                             renderer.material.color.a-fade_speed);			
	
			renderer.material.color = finalColor;
	
			if (finalColor.a<=0) {
				renderer.material.color = new Color(renderer.material.color.r, 
						                 renderer.material.color.g, 
				 						 renderer.material.color.b, 
										 default_alpha);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
