using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Enemy fish with no leader wanders. With a leader, it wanders while closer than its starting
/// spacing and chases when farther. A bite or a basic-movement contact hides it.
/// </summary>
public class Runner_EnemyAI_Fish : MonoBehaviour
{

    public enum State
    {
        Idle,
        Init,
        Setup,
        Search,
        Decide,
    }
    public State _state;

    private Vector3 _home;
    public Transform _target; // this is the mob leader
    private float mantain_distance_value;

    public int moveSpeed = 7;
    public int rotationSpeed = 1;
    public int maxDistance = 4;
    public float maxDistanceToAvoidObstacles = 10f;

    private Vector3 randomDirection;
    public float changeDirectionTime;
    public float changeDirectionTimer;

    private Transform myTransform;

    void Awake()
    {  
        myTransform = transform;
        // we stored this game object position - this is the original transform parent, it does not change unless level and objects instances are regenerated.
        _home = myTransform.position;
        // The spacing is sampled once, from the scene layout at Awake. Moving the fish or the
        // leader before this changes the spacing it keeps.
        if(_target != null)
        {
            // we stored the mantain correct distance from mob leader - this value never changes, because the parent transform never changes, irregardless of the runner world objects forest scrolling.
            mantain_distance_value = Vector3.Distance(_target.position, myTransform.position);
        }
        else
        {
            Debug.Log("Fish AI - target (mob leader) is null");
        }

    }

    void Start()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GoalCompleted += Goal;
        GameEventManager.GameCleanUp += OnCleanUp;
    }

    private void OnCleanUp()
    {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GoalCompleted -= Goal;
        GameEventManager.GameCleanUp -= OnCleanUp;
    }

    void GameStart()
    {
        myTransform.GetChild(0).gameObject.SetActive(true); // skin
        _state = Runner_EnemyAI_Fish.State.Init;
        // A round that ended without a kill leaves the loop running; it is stopped before a new one starts.
        StopCoroutine("FSM");
        StartCoroutine("FSM");
    }

    void GameOver(bool canRevive)
    {
        _state = Runner_EnemyAI_Fish.State.Search;
    }

    void Goal()
    {
        _state = Runner_EnemyAI_Fish.State.Search;
    }

    /// <summary>
    /// Advances one state per frame. Only the kill in OnTriggerEnter sets Idle, which ends the loop
    /// after that frame.
    /// </summary>
    IEnumerator FSM()
    {
        while (_state != State.Idle)
        {
            switch (_state)
            {
                case State.Init:
                    Init();
                    break;
                case State.Setup:
                    Setup();
                    break;
                case State.Search:
                    Search();
                    break;
                case State.Decide:
                    // This is left intentionally blank - this fish does not have a normal search pattern. It only avoids mob leader then stops moving (idles).
                    break;

            }

            yield return null;
        }
    }

    void Init()
    {
        // Each GameStart snaps back to the spot recorded in Awake, so every run begins from the
        // same place.
        myTransform.position = _home;
        _state = State.Setup;
    }

    void Setup()
    {
        _state = State.Search;
    }

    void Search()
    {
        // A fish with no leader keeps searching; Update already wanders it every frame.
        if (_target != null)
        {
            _state = State.Decide;
        }
    }

    /// <summary>
    /// Movement here never checks _state, so it runs independently of the FSM coroutine.
    /// </summary>
    void Update()
    {
        if (_target == null) // faster solution
        {
            Wander();
        }
        else
        {
            float target_distance = Vector3.Distance(_target.position, myTransform.position);

            Vector3 move = myTransform.forward * moveSpeed * Time.deltaTime;

            // Example: with moveSpeed 7, wandering covers 7 units per second and chasing covers
            // 14.
            if (target_distance < mantain_distance_value)
            {
                Wander();
            }
            else
            {
                Quaternion towardLeader = Quaternion.LookRotation(_target.position - myTransform.position);

                // Turns at three times the rate Rotate uses for wandering.
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, towardLeader, Time.deltaTime * 3f);

                myTransform.position += (2f * move); // move faster
            }


        }



    }

    void Wander()
    {
        if (changeDirectionTimer > changeDirectionTime)
        {
            changeDirectionTimer = 0f;
            // Integer Random.Range excludes the maximum, so the divisor is 1..7. The next change
            // then comes after 2 s down to about 0.29 s.
            changeDirectionTime = 2f / UnityEngine.Random.Range(1, 8);
            // Integer ranges give x in -20..19 and y in -29..28. Because z is fixed at 1, the
            // direction is never zero.
            randomDirection = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-29, 29), 1); // info: Random.Range is random-er than UnityEngine.Random.insideUnitCircle 
        }
        
        changeDirectionTimer += Time.deltaTime;
        Rotate();
        Vector3 move = myTransform.forward * moveSpeed * Time.deltaTime;

        myTransform.position += move;
    }

    void Rotate()
    {
        if (randomDirection != Vector3.zero)
        {
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(randomDirection), Time.deltaTime * 1f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        bool kill = false;
        // @NOTE AdvancedMovement class is also used for Runner
        if (other.gameObject.GetComponent<AdvancedMovement>() != null && other.gameObject.GetComponent<AdvancedMovement>().bite_in_progess)
        {
            kill = true;
        }
        else if (other.gameObject.GetComponent<AdvancedMovement>() != null) // basic AA movement
        {
            kill = true;
        }

        if (kill)
        {
            _state = State.Idle;
            GameEventManager.TriggerKill(); // use triggers instead of static
            this.GetComponent<AudioSource>().Play();
            // Hides only the skin child and leaves this object active; GameStart shows it again.
            myTransform.GetChild(0).gameObject.SetActive(false);
        }
    }

}
