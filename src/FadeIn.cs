/*
 * Draws a full-screen texture through OnGUI and fades its alpha from 0.9 to 0, optionally after a
 * delay. Timing counts from StartTime, which is set when a level loads. Update destroys the object
 * once delayTime plus fadeTime has passed, even if delayFlag is off.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour
{
	
	public Texture2D theTexture;
	private float StartTime;
	public int delayTime;
	public bool delayFlag;
	public float fadeTime;

	public FadeIn ()
	{
		fadeTime = 0.8f;
	}

	public void OnLevelWasLoaded()
	{
		StartTime = Time.time;
	}

	public void Update()	
	{
		if ((Time.time-StartTime) >= delayTime+fadeTime)
		{
			Destroy(this.gameObject);		
		}
	}
	
	public void OnGUI()
	{
		GUI.color = Color.white;
		if(delayFlag==true)
		{
			if ((Time.time-StartTime) > delayTime)
			{
				// The 1.6 factor ends the fade early, and Lerp clamps t. With fadeTime 0.8, alpha
				// reaches 0 at 0.5 seconds past the delay.
				var alpha = Mathf.Lerp(0.9f, 0, ((Time.time-StartTime)-delayTime)/ fadeTime*1.6f);
				var nextColor = GUI.color;				
				nextColor.a = alpha;
				GUI.color = nextColor;

			}
		} else
		{
			var alpha = Mathf.Lerp(0.9f, 0, (Time.time-StartTime)/ fadeTime*1.6f);
			var nextColor = GUI.color;
			nextColor.a = alpha;
			GUI.color = nextColor;

		}
		GUI.DrawTexture(new Rect(0, 0,Screen.width,Screen.height), theTexture);
	}
}
