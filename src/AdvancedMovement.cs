/*
 * Moves a CharacterController-driven swimmer. Awake caches the transform and controller, then the
 * Start coroutine steps a small state machine once per frame, from Init to Setup to Run, where
 * ActionPicker applies rotation and movement. The public Move, Rotate and Adjust methods only
 * store direction enums and speed modifiers, which ActionPicker reads on the next frame. Below
 * Underwater.underwaterLevel the body swims along its facing; above it, air-time counters run and
 * the body is pitched until it returns. Bite and BiteEnd switch _animState between Idle and Run
 * and play clips.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
public class AdvancedMovement : MonoBehaviour
{

    //controller vars
    private Vector3 _moveDirection = Vector3.zero;
    private Transform _myTransform;
    private CharacterController _controller;
		
	
    //myAnims
    public string walkAnimName;
    public string runAnimName;
	public string biteAnimName;
	public string idleAnimName;	
	
	
	//Movement Configuration
	private VerticalTurn _verticalTurn;
	private Turn _turn;
    private Forward _forward;
	private Turn _strafe;
    private bool _run;
    private bool _jump;
	private bool _isSwimming;

    //configurables
    public float walkSpeed = 5f;
    public float runMultiplier = 2f;
	public float strafeSpeed = 2.5f;
    public float rotateSpeed = 100f;
    public float gravity = 20f;
    public float fallTime = 0.5f;
    public float jumpHeight = 8f;
    public float jumpTime = 1.5f;
	public float boostSpeedModifier =1f;
	public float moveSpeedModifier = 1f;
	public float rotateSpeedModifier = 1f;
	public float verticalRotateSpeedModifier = 1f;
	
	public float airTime;
	/// <summary>
	/// Set to -1 on each swimming frame and counted up while airborne and after re-entry; swimming
	/// control resumes only once it reaches 0, a change that post_airTime_flag records.
	/// </summary>
	public float post_airTime;
	public bool  post_airTime_flag = false;
	
	//Status
	public enum State
	{
		Idle,
		Init,
		Setup,
		Run,
	}
	
	private State _state;
	
	public enum AnimState
	{
		Idle,
		Init,
		Run,
	}
	
	private AnimState _animState;
	
	public enum Forward
	{
		back = -1,
		none = 0,
		forward = 1,
	}
	
	public enum Turn
	{
		left = -1,
		none = 0,
		right = 1,
	}
	
	public enum VerticalTurn
	{
		down = -1,
		none = 0,
		up = 1,
	}
	
	private Vector3 lastEuler = Vector3.zero;
	
	public bool bite_success;
	public bool bite_in_progess;
	
	// Awake
	public void Awake()
	{
		_myTransform = transform;
		lastEuler = _myTransform.eulerAngles;
		
		_controller = GetComponent<CharacterController>();
		_state = State.Init;
	}
	
	/// <summary>
	/// Yielding null gives one state step per frame, so movement starts on the third frame after
	/// Awake: Init, then Setup, then Run.
	/// </summary>
	IEnumerator Start()
	{
		while(true)
		{
			switch(_state)
			{
			case State.Init:
				Init();
				break;
			case State.Setup:
				SetUp();
				break;
			case State.Run:
				ActionPicker();
				break;
			}
			yield return null;
		}	
	}
	
	
	void Init()
	{
		if (!GetComponent<CharacterController>())
			return;
		
		_state = State.Setup;
		
	}
	
	void SetUp()
	{
		_moveDirection = Vector3.zero;
		
        if (animation != null) animation.wrapMode = WrapMode.Loop;
		
		_turn = Turn.none;
        _forward = Forward.none;
        _strafe = Turn.none;
        _run = true;
        _jump = false;
		// With _isSwimming starting true, ActionPicker calls none of Run, Walk or Idle until
		// IsSwimming(false) is called.
		_isSwimming = true;
		

		_state = State.Run;
	}
	
	

	
	/// <summary>
	/// Runs once per frame after setup. It turns yaw at rotateSpeed times rotateSpeedModifier
	/// degrees per second in _turn's sign, then applies the clamped pitch and clears roll. The
	/// water test then picks swimming or falling motion, and the controller moves last.
	/// </summary>
	void ActionPicker()
    {
		//x rotation
		_myTransform.Rotate(0, (int)_turn * Time.deltaTime * rotateSpeed *rotateSpeedModifier, 0);
		
		//y rotation
		int MAX_VERTICAL_TURN = 45; // based on initial X euler values between 30 - 60 in degrees
		// A throwaway object carries a copy of the rotation, so the pitch can be tried without
		// moving the swimmer; it is destroyed once the real pitch is decided.
		Transform test_euler = new GameObject().transform;
		test_euler.rotation = _myTransform.rotation;
		test_euler.Rotate((int)_verticalTurn * Time.deltaTime * rotateSpeed * verticalRotateSpeedModifier, 0, 0);
		float apparentEulerX = test_euler.eulerAngles.x - lastEuler.x;
		// eulerAngles.x is reported in 0..360. Example: at x = 50 a rising trial is refused, and
		// at x = 310 a falling one is refused, so pitch stops near 45 degrees either side of zero,
		// while moves back toward zero are applied.
		if( !(apparentEulerX > 0 && ( _myTransform.rotation.eulerAngles.x > MAX_VERTICAL_TURN && _myTransform.rotation.eulerAngles.x < 180)) )
		{
			if( !(apparentEulerX < 0 && ( _myTransform.rotation.eulerAngles.x > 180 && _myTransform.rotation.eulerAngles.x < 360-MAX_VERTICAL_TURN) ) )
				 _myTransform.Rotate((int)_verticalTurn * Time.deltaTime * rotateSpeed * verticalRotateSpeedModifier, 0, 0);
		}
		lastEuler = _myTransform.eulerAngles;
		Destroy(test_euler.gameObject);
		
        //z rotation
        Vector3 currentRotation = _myTransform.rotation.eulerAngles;
        currentRotation.z = 0;
        _myTransform.rotation = Quaternion.Euler(currentRotation);
		
		
		// Below the water line post_airTime climbs to 2 and is then reset to 0. Example: after 0.4
		// s airborne it is about -0.6; under water this line and the airborne branch each add
		// deltaTime, so swimming resumes after about 0.3 s.
		if(_myTransform.position.y < Underwater.underwaterLevel && post_airTime < 2 ){
			post_airTime += Time.deltaTime;	
		} else if (_myTransform.position.y < Underwater.underwaterLevel){
			post_airTime = 0;
		}
		
		if (_myTransform.position.y < Underwater.underwaterLevel && ( post_airTime_flag == false ) ){
			airTime = 0;
			post_airTime = -1;
			
	
            // Input is taken into world space and normalized, so diagonal movement is no faster,
            // then scaled: with walkSpeed 5 and both modifiers at 1 the swimmer moves 5 units per
            // second.
            _moveDirection = new Vector3((int)_strafe, 0, (int)_forward);
            _moveDirection = _myTransform.TransformDirection(_moveDirection).normalized;
            _moveDirection *= walkSpeed * moveSpeedModifier * boostSpeedModifier;
			
			
            if ((int)_forward != 0)
            {
				
				if( _isSwimming == true )
				{
				}
				else
				{	
	                if (_run)
	                {
	                    _moveDirection *= runMultiplier;
	                    Run();
	                }
	                else
	                {	
	                    Walk();
	                }
				}
            }
            else{
				if ((int)_strafe != 0 || _isSwimming)
	            {
	            }
	            else
	            {
					Idle();
	            }
			}
			
			if (_jump && airTime < jumpTime){
				_moveDirection.y += jumpHeight;
				_jump = false;
			}
		
		}else{
			airTime += Time.deltaTime;	
			post_airTime += Time.deltaTime;
			// For the first fallTime seconds the last _moveDirection is kept. After that, gravity
			// 20 at deltaTime 0.02 gives y = -0.4, and with forward input (0, -0.4, 1) normalizes
			// to about (0, -0.37, 0.93) before speed scaling.
			if(airTime > fallTime){
				_moveDirection = new Vector3((int)_strafe, 0, (int)_forward);
				
				_moveDirection.y -= gravity * Time.deltaTime;
            	_moveDirection = _myTransform.TransformDirection(_moveDirection).normalized;
            	_moveDirection *= walkSpeed * moveSpeedModifier * boostSpeedModifier;
			}
			
			float GRAVITY_EULER = 3; 
			// Pitches by a fixed 3 degrees each airborne frame, not scaled by deltaTime, so the
			// turn rate follows the frame rate.
			_myTransform.Rotate(GRAVITY_EULER, 0, 0);
			
			if ( _myTransform.position.y < Underwater.underwaterLevel && post_airTime >= 0){
				post_airTime_flag = false;
			} else {
				post_airTime_flag = true;
			}
		}
		
		_controller.Move(_moveDirection * Time.deltaTime);
		
	}
	
	//Public Methods
	public void MoveMeForward(Forward z)
	{
		_forward = z;
		moveSpeedModifier = 1f;
	}	
	
	public void RunMeForward(Forward z)
	{
		_forward = z;
		moveSpeedModifier = runMultiplier;
	}		
	
	public void MoveMeForwardSoftly(Forward z,float _moveSpeedModifier)
	{
		_forward = z;
		moveSpeedModifier = _moveSpeedModifier;
	}		
	
	/// <summary>
	/// The pitch direction persists, so the swimmer keeps pitching every frame until this is called
	/// with VerticalTurn.none.
	/// </summary>
	public void Adjust3DForwardDirection(VerticalTurn v, float _verticalRotateSpeedModifier)
	{
		_verticalTurn = v;
		verticalRotateSpeedModifier = _verticalRotateSpeedModifier;
	}
	
	public void AdjustBoostSpeed(float _boostSpeedModifier)
	{
		boostSpeedModifier = _boostSpeedModifier;
	}	
	
	
	public void ToggleRun()
	{
		_run = !_run;	
	}
	
	public void RotateMe(Turn y)
	{
		_turn = y;
	}	
	
	public void RotateMeSoftly(Turn y, float _rotateSpeedModifier)
	{
		_turn = y;
		rotateSpeedModifier = _rotateSpeedModifier;
	}	
	
	public void IsSwimming(bool swim)
	{
		_isSwimming = swim;
	}		
	
	/// <summary>
	/// True at or above the water line; ActionPicker swims only below it.
	/// </summary>
	public bool IsAboveWaterLevel()
	{
		return transform.position.y >= Underwater.underwaterLevel;
	}
	
	public Vector3 GetCurrentPosition()
	{
		return transform.position;
	}
	
	//Actions
	
	public void Idle(){
		if(idleAnimName == "")
			return;		
	}
	
	/// <summary>
	/// Only the Idle animation state starts a bite; further calls do nothing until BiteEnd sets the
	/// state back to Idle.
	/// </summary>
	public void Bite()
	{
		switch(_animState)
		{

			case AnimState.Init:
				
				break;			
			case AnimState.Idle:
				bite_success = false;
				_animState = AnimState.Run;
				bite_in_progess = true;
				GetComponent<Animation>().Play(biteAnimName);
			break;
			
			case AnimState.Run:
				
				break;
		}
	}
	
	public void BiteEnd()
	{		
			bite_success = false;
			_animState = AnimState.Idle;
			GetComponent<Animation>().Play(runAnimName);
	}

	public void CheckCollisionVictim(GameObject other)	{  

	}
	
	void StopBlood(GameObject obj)
	{
		StartCoroutine("StopBloodDelayed",obj);
	}	
	
	/// <summary>
	/// The loop body runs once: after two seconds it turns off emission on the first
	/// ParticleEmitter found under obj, if there is one.
	/// </summary>
	IEnumerator StopBloodDelayed(GameObject obj)
	{
		while(true)
		{
			yield return new WaitForSeconds(2);
			
			if(obj.GetComponentInChildren<ParticleEmitter>() != null)
				obj.GetComponentInChildren<ParticleEmitter>().particleEmitter.emit = false;
			
			break;
		}
		yield return null;
	}
	
	public void OnControllerColliderHit(ControllerColliderHit hit)// On collision  with *anything*
	{
		if(hit.transform.gameObject.name == "Terrain" ||hit.transform.gameObject.name == "Left" ||hit.transform.gameObject.name == "Right" ||hit.transform.gameObject.name == "Left1" ||hit.transform.gameObject.name == "Left2" ||hit.transform.gameObject.name == "Top" ||hit.transform.gameObject.name == "Bottom"){
			
		} else if( hit.gameObject.tag == "Enemy" ){
			CheckCollisionVictim(hit.transform.gameObject);	
		} else if (hit.gameObject.tag == "Player"){
			CheckCollisionVictim(hit.transform.gameObject);
		}
		
	}
	
	//placeholders
	public void Walk()
	{
		if(walkAnimName == "")
			return;		
	}
	
	public void Run()
	{
		if(runAnimName == "")
			return;
	}		
}
