/*
 * Implements a randomizer pickup. The first Player entry raises the randomizer-collected event and
 * hides child 0. Later entries are ignored until Restart clears spin_fx_active and shows the child
 * again.
 */
using UnityEngine;

public class RandomizerItem : MonoBehaviour 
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
    public int ability_duration = 15;

    void Awake () 
    {
        _transform = transform; 
    }

    // Use this for initialization
    void Start () 
    {
        _transform = transform;
        // Child 0 is the object hidden on pickup; this replaces any Inspector value.
        itemGuiGameObject = _transform.GetChild(0).gameObject; 

        // Both subscriptions are released in OnCleanUp when GameCleanUp fires.
        GameEventManager.Restart += RestartEvent;
        GameEventManager.GameCleanUp += OnCleanUp;
    }
    
     void OnCleanUp()
    {
        GameEventManager.Restart -= RestartEvent;
        GameEventManager.GameCleanUp -= OnCleanUp;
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

        if(spin_fx_active)
        {
            return; 
        }

        spin_fx_duration_count = 0;
        spin_fx_active = true;
        GameEventManager.TriggerRandomizerItemCollected();
        itemGuiGameObject.SetActive(false);
    }
}
