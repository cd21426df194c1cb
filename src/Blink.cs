/*
 * Flashes this object's renderer on and off, playing a warning sound each time it shows, for as
 * long as the object is enabled. It switches the whole object off when a goal completes, the game
 * ends, or, if checkpoint_listener is set, a checkpoint is reached. Handlers are attached in
 * OnEnable and removed in OnDisable, so they fire only while the object is active.
 */
using UnityEngine;
using System.Collections;

public class Blink : MonoBehaviour {

    public bool checkpoint_listener = true; // if true, checkpoint will straight away stop the blink action and hide game objects

    
    private float duration_count;
    public bool duration_only_to_disable;
    public float maxDuration = 5;
    public float blink_speed = 0.25f;
    public float fade_speed = 0.05f;
    
    void Awake()
    {
    }
    
    void OnEnable()
    {
        // it is only 1 active listener of this method - otherwise, it has to be a static method
        if (checkpoint_listener)
        {
            GameEventManager.CheckPoint += CheckPoint;
        }

        GameEventManager.GoalCompleted += StopBlink;
        GameEventManager.GameOver += GameOver;
        
        duration_count = 0;
        
        // Started by name so the string-based StopCoroutine calls can find it; both must use the
        // same name.
        StartCoroutine("BlinkAnimation");
    }

    void OnDisable()
    {
        if (checkpoint_listener)
        {
            GameEventManager.CheckPoint -= CheckPoint;
        }
        

        GameEventManager.GoalCompleted -= StopBlink;
        GameEventManager.GameOver -= GameOver;

        StopCoroutine("BlinkAnimation");
    }

    void Start()
    {
    }

    void OnGUI()
    {
    }
    
    private void GameOver(bool canRevive)
    {
        StopBlink();
    }
    
    public void CheckPoint(int checkpoint_bonusPoints)
    {
        StopBlink();
    }

    public void StopBlink()
    {
        StopCoroutine("BlinkAnimation");
        // Deactivating the object runs OnDisable, which removes the event handlers.
        gameObject.SetActive(false);
    }

    public IEnumerator BlinkAnimation()
    {
        while (true)
        {
            renderer.enabled = true; // level object renderer
            Managers.Audio.PlayTimeOutWarningSound();
            // With blink_speed 0.25, each cycle is visible for 0.25 s and hidden for 0.1875 s.
            yield return new WaitForSeconds(blink_speed);
            renderer.enabled = false;
            yield return new WaitForSeconds(blink_speed * 0.75f);
        }

    }
}
