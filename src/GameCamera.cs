/*
 * Keeps the camera beside the player, placed relative to a child transform named CameraTarget that
 * LateUpdate looks up by tag until one is found. In side view the position is recomputed every
 * frame; otherwise CameraSetup places the camera once and leaves it there. A mine-collected event
 * shakes the rotation through iTween. During the shake, explosion_flag stops the per-frame LookAt
 * from overriding it until EndCameraExplosion clears the flag.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public string playerTagName = "Player";
	public Transform target;

	public float walkDistance = 4;
	public float runDistance = 8;
	public float height = 2;
	public float xSpeed = 250;
	public float ySpeed = 120;
	public float rotationDamping = 3;
	public float heightDamping = 2;
	public bool sideView = true;
	float _x;
	float _y;
	
	Transform _myTransform; 


	void Awake() 
	{ 
		_myTransform = transform; 
	}

	// On each enable, not once at Start: the camera outlives the level, and each game's cleanup removes the handlers.
	void OnEnable() 
	{ 
		if (target != null) 
		{
			if (sideView)
			{
				SideCameraSetup();
			}
			else
			{
				CameraSetup(); 
			}
		}
		
		GameEventManager.MineItemCollected += CameraExplosion;
		GameEventManager.GameCleanUp += OnCleanUp;
	}

	void OnCleanUp()
	{
		GameEventManager.MineItemCollected -= CameraExplosion;
		GameEventManager.GameCleanUp -= OnCleanUp;
		// Also drops any pending EndCameraExplosion call.
		CancelInvoke();
	}
	
	
	void LateUpdate() 
	{
		if (target != null)
		{
			if (sideView) 
			{ 
				SideCameraFollow(); 
			} 
		} 
		else 
		{		
			// This search runs every frame until a Player-tagged object exists, so the camera can
			// be in the scene before the player spawns.
			GameObject player = GameObject.FindGameObjectWithTag(playerTagName);
			if (player == null)
			{
				return;
			}
			// The target is this child, not the player root; SideCameraFollow reads the player's
			// height through target.parent.
			target = player.transform.Find("CameraTarget").transform;
			
			if (target != null) 
			{
		
				if (sideView)
				{
					SideCameraSetup();
				}
				else
				{
					CameraSetup(); 
				}
			}
			
		}
	} 
	
	void RotateCamera() 
	{ 
		Quaternion rotation = Quaternion.Euler(_y, _x, 0); 
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -walkDistance) + 
			target.position; 
		
		_myTransform.rotation = rotation; 
		_myTransform.position = position; 
	}

	public void CameraSetup() 
	{ 
		// Setup the initial position of the camera 
		_myTransform.position = new Vector3(target.position.x, target.position.y + height, 
		                                    target.position.z - walkDistance); 
		_myTransform.LookAt(target); 
	}
	
	public void SideCameraSetup() 
	{ 
		// Setup the initial position of the camera 
		_myTransform.position = new Vector3(target.position.x+5, target.position.y + height, 
		                                    target.position.z); 
		_myTransform.LookAt(target); 
	}
	
	public void SideCameraFollow() 
	{ 
		// Follow the character from a side view. 
		if(explosion_flag==false) 
		{ 
			// With walkDistance 4, the camera sits 16 units along x and 4 along z from the target,
			// raised by height.
			_myTransform.position = new Vector3(target.position.x + walkDistance*4, 
			                                    target.position.y + height, 
			                                    target.position.z+ walkDistance*1 ); 
			// Looks at the target's x, the parent's y and a z slightly past the camera's own z
			// offset (4.4 against 4 with walkDistance 4).
			_myTransform.LookAt(new Vector3(target.position.x, target.parent.position.y, target.position.z+ walkDistance*1.1f)); 
			_x=0; 
		} 
		else 
		{ 
			// During a shake the position still tracks the target, but the rotation is left to
			// iTween.
			_myTransform.position = new Vector3(target.position.x + walkDistance*4, 
			                                    target.position.y + height, 
			                                    target.position.z+ walkDistance*1 );
 
		} 
	} 

	
	private void AdjustCameraPositionToLevelStart()
	{
		float originalX = target.position.x + walkDistance*4;
		float catching_failure = 0.5f; 

        float catchUpX = Mathf.Lerp(_myTransform.position.x, originalX, catching_failure * Time.deltaTime);

        _myTransform.position = new Vector3(catchUpX, _myTransform.position.y, _myTransform.position.z);
	}
	
    bool explosion_flag=false; 
    public void CameraExplosion() 
    { 
	     explosion_flag=true; 
 		 iTween.ShakeRotation( gameObject, iTween.Hash("y", 0.5f,"x", 0.4f,"z", 0.5f,"delay", .1f, "time",1.5f)); 
    	 // The 1.7 s delay covers the 0.1 s shake delay plus the 1.5 s shake, with a small margin,
    	 // before LookAt resumes.
    	 Invoke("EndCameraExplosion",1.7f); 
    } 

    public void EndCameraExplosion() 
    { 
    	explosion_flag=false;

    } 
}
