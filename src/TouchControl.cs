using UnityEngine;

/// <summary>
/// The touch steering controller that ControlsManager instantiates from touchControlPrefab. While a
/// touch that began during the run is held, its vertical drag from where it began turns the swimmer
/// up or down; letting go stops the turn and keeps the run screen's speed.
/// </summary>
public class TouchControl : MonoBehaviour 
{
	// A drag of this fraction of the screen height turns at the full rotate speed.
	public float fullTurnDrag = 0.1f;
	
	bool steering = false;
	float touchStartY;
	
	void Update()
	{
		if (Input.touchCount == 0) {
			return;
		}
		
		Touch touch = Input.GetTouch(0);
		
		switch (touch.phase)
		{
		case TouchPhase.Began:
			// Taps before the run (the start screen's) or while paused do not steer.
			steering = Managers.Game.IsGameRunning();
			touchStartY = touch.position.y;
			break;
			
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (steering) {
				Managers.Controls.AdjustVerticalRotation((touch.position.y - touchStartY) / (Screen.height * fullTurnDrag));
			}
			break;
			
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if (steering) {
				steering = false;
				// StopVerticalRotation also stops the swimmer, so the run screen's speed is set again.
				Managers.Controls.StopVerticalRotation();
				Managers.Controls.AdjustSpeed(Managers.Screen.GameScreen.GetComponent<GameRunScreen>().GetSliderSpeedValue());
			}
			break;
		}
	}
}
