/*
 * Startup scene script: resets the time scale to 1, draws a full-screen texture on every GUI pass,
 * then loads 01_RunnerBootstrapper after 0.01 seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadBootstrapper : MonoBehaviour {

	public Texture screenTexture;

	void Start ()
	{
        Time.timeScale = 1;
        StartCoroutine("DelayBootstrapper");
	}

	IEnumerator DelayBootstrapper()
	{
		yield return new WaitForSeconds(0.01f);
		Application.LoadLevel("01_RunnerBootstrapper");
	}
	
	void OnGUI () 
	{
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), screenTexture);
	}
}
