/*
 * Chooses how the player steers (touch, tilt or buttons), spawns the matching controller prefab as
 * a child, and forwards input values to the player's AdvancedMovement. Enable and Disable switch
 * on the current type, so the type should change only through SetType, which tears down the old
 * controller before switching. Enable also caches the movement script that the Adjust and Stop
 * methods rely on.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour 
{
	public enum ControlTypes
	{
		Touch,
		Tilt,
		Buttons
	}
	
	ControlTypes currentType = ControlTypes.Touch;
	public ControlTypes Type{ get{ return currentType; } }
	
	bool control_inverted = false;
	AdvancedMovement playerMovementScript;
	
	GameObject controller_go = null;
	public GameObject touchControlPrefab = null;
	public GameObject tiltControlPrefab = null;
	public GameObject buttonsControlPrefab = null;

	public void SetType(ControlTypes newType)
	{	
		// Disable runs before currentType changes, so it removes the controller of the old type;
		// the new one is spawned only if the manager was active.
		bool wasEnabled = enabled;
		
		Disable();
		currentType = newType;
		if (wasEnabled) {
			Enable();
		}
	}
	
	public void ResetInvert()
	{
		control_inverted = false;
	}
	
	public bool IsInvert()
	{
		return control_inverted;
	}
	
	public void SetInvert(bool inverted)
	{
		control_inverted = inverted;
	}
	
	// Use this for initialization
	void Start () 
	{
		// The saved setting is an integer cast to ControlTypes, and the component then stays
		// disabled until Enable is called.
		currentType = (ControlTypes)Managers.Settings.LoadGameSettings_Control();
		enabled = false;
	}
	
	public void Enable()
	{
		playerMovementScript = Managers.Game.Player.GetComponent<AdvancedMovement>();
		
		switch (currentType)
		{
		case ControlTypes.Touch:
			EnableTouch();
			break;
			
		case ControlTypes.Tilt:
			EnableTilt();
			break;
		
		case ControlTypes.Buttons:
			EnableButtons();
			break;
		}
		
		enabled = true;
	}
	
	public void Disable()
	{	

		switch (currentType)
		{
		case ControlTypes.Touch:
			DisableTouch();
			break;
			
		case ControlTypes.Tilt:
			DisableTilt();
			break;
		
		case ControlTypes.Buttons:
			DisableButtons();
			break;
		}
		
		enabled = false;
	}
	
	void EnableTouch()
	{
		if (touchControlPrefab != null) {	
			// Touch and tilt share controller_go, so only one spawned controller is tracked at a
			// time.
			controller_go = Instantiate(touchControlPrefab) as GameObject;
			controller_go.transform.parent = transform;
		}
	}
	void DisableTouch()
	{
		if (controller_go != null) {
			DestroyImmediate(controller_go);
		}
	}
	
	void EnableTilt()
	{
		if (tiltControlPrefab != null) {	
			controller_go = Instantiate(tiltControlPrefab) as GameObject;
			controller_go.transform.parent = transform;
		}
	}
	void DisableTilt()
	{
		if (controller_go != null) {
			DestroyImmediate(controller_go);
		}
	}
	
	void EnableButtons()
	{
	}
	void DisableButtons()
	{
	}
	
	public bool CheckDeviceSupport_Gyro()
	{
		bool supported = false;
		
		if (supported) {	return true; }
		else {	return false; }
	}
	

	
	public void AdjustSpeed(float value)
	{
		if (value > 0) {
			// Positive input is scaled by 0.0045: value 100 gives 0.45 and value 50 gives 0.225.
			// Zero or negative input stops forward movement.
			playerMovementScript.MoveMeForwardSoftly(AdvancedMovement.Forward.forward, ((0.45f*value)*0.01f));
		}
		else {
			playerMovementScript.MoveMeForward(AdvancedMovement.Forward.none);
		}
	}
	
	public void AdjustVerticalRotation(float value)
	{
		// Without invert the value is negated, so an input of 2 turns with -2; with invert it
		// passes through unchanged.
		if (IsInvert()) {
			playerMovementScript.Adjust3DForwardDirection(AdvancedMovement.VerticalTurn.up, value);
		}
		else {
			playerMovementScript.Adjust3DForwardDirection(AdvancedMovement.VerticalTurn.up, -value);
		}
	}
	
	public void StopVerticalRotation()
	{
		playerMovementScript.MoveMeForward(AdvancedMovement.Forward.none);
		playerMovementScript.Adjust3DForwardDirection(AdvancedMovement.VerticalTurn.none, 1);		
	}
}
