/*
 * Sets Unity's global Time.timeScale: to timeScale at start and in StartTime, and to zero in
 * StopTime, which pauses time-scaled updates.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
	
	public int timeScale = 1;
	
	// Use this for initialization
	void Start ()
	{
		StartTime();	
	}
	
	public void StartTime(){
		Time.timeScale = timeScale;			
	}	

	public void StopTime(){
		Time.timeScale = 0;			
	}	
}	
