/*
 * Runs a checkpoint the player passes through. On entry it shows a bonus text, then does one of
 * two things. At a goal it reports game over when the player is more than 30 units from the
 * checkpoint, and goal completed otherwise. At any other checkpoint it awards bonus points, plays
 * a coin spray and swaps which of two child circles is visible. A 20 Hz repeating MyUpdate spins
 * the circles, faster while the effect is active, and Fade calls Stop once spin_fx_duration
 * seconds have passed. Restart restores the start state through Reset and schedules MyUpdate
 * again; GameCleanUp unsubscribes both handlers.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour 
{
    public bool isGoal = false;
    public int checkpoint_bonusPoints = 10;
    public Vector3 offset;
    public Vector3 rotationVelocity;
    public float recycleOffset;
    public float spawnChance;
    /// <summary>
    /// True from a player entry until Stop or Reset. While true, further entries are ignored and
    /// MyUpdate spins the circles 200 times faster and fades them.
    /// </summary>
    bool spin_fx_active;
    /// <summary>
    /// While true, Fade never calls Stop. ResetBonusText sets it; Start, Stop, Reset and each
    /// accepted entry clear it.
    /// </summary>
    bool spin_fx_hideText_trigger; 
    /// <summary>
    /// Seconds the active effect lasts before Stop, counted in 0.05 s ticks. A value of 2 needs the
    /// count to pass 2.0, about 40 ticks.
    /// </summary>
    public int spin_fx_duration;
    float spin_fx_duration_count; 

    Transform circles; 
    Transform bonusText;
    GameObject coinSpray;


    /// <summary>
    /// Alpha taken from child 0 on each tick. From an alpha of 1 it drops to 0 or below after 28
    /// ticks, about 1.4 s.
    /// </summary>
    float fade_speed = 0.037f;
    /// <summary>
    /// Child 0's starting alpha, read once in Start before any fading, and written back by
    /// ResetCircles.
    /// </summary>
    float default_alpha;

    void Start() 
    {
        Transform t = transform.FindChild("CoinSpray");
        
        if(t != null)
        {
            coinSpray = t.gameObject;
        }

       
        spin_fx_active = false;
        spin_fx_hideText_trigger = false; 
        circles = transform.FindChild("circles");
        bonusText = transform.FindChild("score_bonus"); 

        if(circles != null)
        {
            default_alpha = circles.GetChild(0).renderer.material.color.a;
        }

        if(bonusText != null)
        {
            bonusText.gameObject.SetActive(false); 
        }

        // Child 1 is shown before entry and child 0 after it. OnTriggerEnter swaps them and Reset
        // swaps them back.
        if(circles != null)
        {
            circles.GetChild(1).gameObject.SetActive(true); 
        }

        if(circles != null)
        {
            circles.GetChild(0).gameObject.SetActive(false); 
        }

        // Both handlers are removed again in OnCleanUp.
        GameEventManager.Restart += RestartEvent;
        GameEventManager.GameCleanUp += OnCleanUp;

        // Runs at 20 Hz rather than every frame, so the rotation and duration steps below use the
        // 0.05 s interval, not Time.deltaTime of the current frame.
        InvokeRepeating("MyUpdate", 0.0f, 0.05f);
    }

    void OnCleanUp()
    {
        GameEventManager.Restart -= RestartEvent;
        GameEventManager.GameCleanUp -= OnCleanUp;

        CancelInvoke();
    }
    
    void MyUpdate()
    {
        if(spin_fx_active)
        {
            if(circles != null)
            {
                // The step uses the fixed 0.05 s interval, so rotationVelocity is in degrees per
                // second, scaled by 200 while active.
                circles.Rotate(rotationVelocity * 200.0f * 0.05f);
            }
            spin_fx_duration_count += 0.05f; 

            Fade(); 
        }
        else
        {
            if(circles != null)
            {
                circles.Rotate(rotationVelocity * 0.05f);
            }
        }
    }

    void RestartEvent()
    {
        Reset();

        // Reset cancels all invokes, so the repeating MyUpdate has to be scheduled again here.
        InvokeRepeating("MyUpdate", 0.0f, 0.05f);
    }

    void Reset()
    {
        CancelInvoke();
        if(circles != null)
        {
            circles.gameObject.SetActive(true);
        }

        if(circles != null)
        {
            circles.GetChild(1).gameObject.SetActive(true);
        }

        if(circles != null)
        {
            circles.GetChild(0).gameObject.SetActive(false);
        }

        ResetCircles(); 
        ResetBonusText(); 
        spin_fx_active = false;
        spin_fx_hideText_trigger = false; 

        if(coinSpray != null)
        {
            coinSpray.SetActive(false);
        }
    }

    void Stop()
    {
        // Cancelling ends MyUpdate until Restart, and drops any pending StopSpray, which is why
        // the spray is switched off below.
        CancelInvoke();
        if(circles != null)
        {
            circles.gameObject.SetActive(false);
        }

        if(bonusText != null)
        {
            bonusText.gameObject.SetActive(false);
        }


        spin_fx_active = false;
        spin_fx_hideText_trigger = false; 

        if(coinSpray != null)
        {
            coinSpray.particleEmitter.enabled = false; 
            coinSpray.SetActive(false);
        }
    }

    void ResetCircles()
    {
        // Only child 0 is restored, the same single child that FadeCircles changes.
        int i = 0;
        if(circles != null)
        {
            circles.GetChild(i).renderer.material.color = new Color (circles.GetChild(i).renderer.material.color.r
                                                                    ,circles.GetChild(i).renderer.material.color.g
                                                                    ,circles.GetChild(i).renderer.material.color.b
                                                                    ,default_alpha);
        }
    }

    void ResetBonusText()
    {
        spin_fx_hideText_trigger = true; 
        if(bonusText != null)
        {
           bonusText.gameObject.SetActive(false);  
        }


    }

    void Fade()
    {
        // Goal checkpoints keep their circles opaque but still time out through the check below.
        if(!isGoal && circles != null)  
        {
            FadeCircles();  
        }

        if(!spin_fx_hideText_trigger && spin_fx_duration_count > spin_fx_duration)
        {
                Stop(); 
        }
    
    }

    void FadeCircles()
    {
        if(circles == null)
        {
            return; 
        }

        //circles
        int i = 0; 
        // Each tick subtracts fade_speed from the current alpha, so the fade is linear in ticks.
        float current_alpha = circles.GetChild(i).renderer.material.color.a - fade_speed;
     
        circles.GetChild(i).renderer.material.color = new Color (circles.GetChild(i).renderer.material.color.r
                                                                ,circles.GetChild(i).renderer.material.color.g
                                                                ,circles.GetChild(i).renderer.material.color.b
                                                                ,current_alpha);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag != "Player")
        {
            return; 
        }

        // Ignores a player overlapping again during the effect, so the events and points are not
        // repeated.
        if(spin_fx_active)
        {
            return; 
        }

        spin_fx_duration_count = 0;
        spin_fx_active = true; 
        spin_fx_hideText_trigger = false; 
        if(bonusText != null)
        {
           bonusText.gameObject.SetActive(true);  
        }

        if(isGoal)
        {
            // For example, a player at 31 units triggers game over with false; at 30 or closer the
            // goal counts as completed.
            if(Vector3.Distance(transform.position,other.gameObject.transform.position) > 30)
            {
                GameEventManager.TriggerGameOver(false); 
            }
            else
            {
                GameEventManager.TriggerGoalCompleted(); 
            }
        }
        else
        {
            if(coinSpray != null)
            {
                coinSpray.SetActive(true);
                coinSpray.particleEmitter.enabled = true;
                coinSpray.particleEmitter.Emit(); 
                // StopSpray turns the emitter off after 0.7 s, unless Stop cancels it first and
                // hides the spray itself.
                Invoke("StopSpray", 0.7f); 
            }

            //Give bonus points
            GameEventManager.TriggerCheckPoint(checkpoint_bonusPoints); 

            //Update the circles

            if(circles != null)
            {
                circles.GetChild(1).gameObject.SetActive(false);
            }

            if(circles != null)
            {
                circles.GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    void StopSpray()
    {
        if(coinSpray != null)
        {
            coinSpray.particleEmitter.enabled = false; 
            coinSpray.SetActive(false);
        }
    }
}
