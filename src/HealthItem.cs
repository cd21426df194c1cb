/*
 * Implements a health pickup. The first Player trigger entry plays the pickup sound, raises the
 * health-collected event and hides child 0. Restart shows the child again and clears
 * spin_fx_active, the flag that blocks repeat pickups.
 */
using UnityEngine;

public class HealthItem : MonoBehaviour 
{
    public Vector3 offset;
    public Vector3 rotationVelocity;
    public float recycleOffset;
    public float spawnChance;
    bool spin_fx_active;
    public int spin_fx_duration;
    float spin_fx_duration_count;

    public GameObject itemGuiGameObject;
    Transform _transform;

    void Awake () 
    {
        _transform = transform; 
    }

    // Use this for initialization
    void Start () 
    {
        _transform = transform;
        // Child 0 is the object hidden on pickup; this overwrites any value set in the Inspector.
        itemGuiGameObject = _transform.GetChild(0).gameObject; 

        GameEventManager.Restart += RestartEvent;
        GameEventManager.GameCleanUp += OnCleanUp;
    }   

    // Clean up references when destroying old game mode
    void OnCleanUp()
    {
        GameEventManager.Restart -= RestartEvent;
        GameEventManager.GameCleanUp -= OnCleanUp;
    }

    void Stop()
    {
        spin_fx_active = false;  
    }

    void RestartEvent()
    {
        spin_fx_active = false;  
        itemGuiGameObject.SetActive(true); 
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag != "Player")
        {
            return; 
        }

        // Blocks repeat pickups until Restart or Stop clears the flag.
        if(spin_fx_active)
        {
            return; 
        }

        spin_fx_duration_count = 0;
        spin_fx_active = true; 

        Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.health_item_pickup);
        GameEventManager.TriggerHealthItemCollected();

        itemGuiGameObject.SetActive(false);
    }
}
