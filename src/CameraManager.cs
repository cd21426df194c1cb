/*
 * Holds the scene's main camera, records a starting pose that ResetCameraPosition restores,
 * switches the GameCamera and Underwater components on it, and shows a full-screen blood overlay.
 * Start looks up the camera by its MainCamera tag and saves its pose, and GetMainCamera repeats
 * that lookup when the reference is empty. DisplayBloodyCamera, ClearBloodyCamera and the
 * fadeBloodyCamera coroutine share the sprite and animation fields, so a new overlay clears the
 * previous one before it is drawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour 
{
	public GameObject mainCamGameObj;
	private Vector3 initialCameraPosition;
	private Quaternion initialCameraRotation;
	
	private float cameraRotation_count;
	public float maxCameraRotation = 10.0f;
	
	private int cameraRotation_direction = 0;
	
	private UISprite bloodyCameraSprite;
	private UIAnimation bloodyCameraSprite_anim;
	
	void Start()
	{
		mainCamGameObj = GameObject.FindGameObjectWithTag("MainCamera").gameObject;
		
		if (mainCamGameObj == null) {
			Debug.LogWarning("SCREEN MANAGER - main camera not found");
		}
		
		SetInitialCameraPosition(mainCamGameObj.transform.position, mainCamGameObj.transform.localRotation);
	}
	
	public void SetInitialCameraPosition(Vector3 pos, Quaternion rot)
	{
		initialCameraRotation = rot;
		initialCameraPosition = pos;
	}
	
	public void ResetCameraPosition()
	{
		mainCamGameObj.transform.rotation = initialCameraRotation;
		mainCamGameObj.transform.position = initialCameraPosition;
		
		cameraRotation_count = 0;
	}
	
	
	public void EnableGameCamera()
	{
		mainCamGameObj.GetComponent<GameCamera>().enabled = true;
		// Game mode turns on both components and re-initialises Underwater; DisableGameCamera
		// turns both back off.
		mainCamGameObj.GetComponent<Underwater>().enabled = true;
		mainCamGameObj.GetComponent<Underwater>().Init();
	}
	
	public void DisableGameCamera()
	{
		mainCamGameObj.GetComponent<GameCamera>().enabled = false;
		mainCamGameObj.GetComponent<Underwater>().enabled = false;
	}
	
	public void EnableUnderwaterCamera()
	{
		mainCamGameObj.GetComponent<Underwater>().enabled = true;
		mainCamGameObj.GetComponent<Underwater>().Init();
	}
	
	public void DisableUnderwaterCamera()
	{
		// Unlike DisableGameCamera, this goes through Underwater's own ForceDisable and leaves
		// GameCamera untouched.
		mainCamGameObj.GetComponent<Underwater>().ForceDisable();
	}

	public GameObject GetMainCamera()
	{
		if (mainCamGameObj == null) {
			// Calling Start here also replaces the saved starting pose with the camera's current
			// position and rotation.
			Start();
		}
		
		return mainCamGameObj;
	}
	
	public void DisplayBloodyCamera()
	{
		Debug.Log("DisplayBloodyCamera");
		if (bloodyCameraSprite != null) {	ClearBloodyCamera();	}
		
		// Unity's integer Random.Range excludes the upper bound, so imageID is 1 to 8, picking one
		// of eight overlay images.
		int imageID = Random.Range(1, 9);
		
		bloodyCameraSprite = Managers.Screen.buttonsToolkit.addSprite("blood_camera_" + imageID + ".png", 0, 0, 1);
		bloodyCameraSprite.setSize(Screen.width, Screen.height);
		bloodyCameraSprite.positionFromCenter(0, 0);
		// Started by name, so StopCoroutine by name in ClearBloodyCamera stops it before a new hit
		// starts its own.
		StartCoroutine("fadeBloodyCamera");
	}
	
	public void ClearBloodyCamera()
	{
		Debug.Log("ClearBloodyCamera");
		StopCoroutine("fadeBloodyCamera");
		if (bloodyCameraSprite_anim != null) {	bloodyCameraSprite_anim.stop();	}
		bloodyCameraSprite_anim = null;
		
		if (bloodyCameraSprite != null)	{	bloodyCameraSprite.destroy(); }
		bloodyCameraSprite = null;
	}
	
	IEnumerator fadeBloodyCamera()
	{
		Debug.Log("fadeBloodyCamera start");
		// Two tweens run in sequence, and each is kept in bloodyCameraSprite_anim so
		// ClearBloodyCamera can stop whichever one is playing.
		bloodyCameraSprite_anim = bloodyCameraSprite.alphaFromTo(0.1f, 0.0f, 0.38f, Easing.Linear.easeIn);
		yield return bloodyCameraSprite_anim.chain();
		
		bloodyCameraSprite_anim = bloodyCameraSprite.alphaFromTo(1.3f, 0.35f, 0.0f, Easing.Linear.easeOut);
		yield return bloodyCameraSprite_anim.chain();
		Debug.Log("fadeBloodyCamera end");
		yield return null;
	}
}
