/*
 * Implements a magnet pickup. The first Player trigger entry raises the magnet-collected event and
 * hides child 0. Later entries are ignored until Restart clears spin_fx_active and shows the child
 * again.
 */
using UnityEngine;

public class MagnetItem : MonoBehaviour 
{
    public Vector3 rotationVelocity;

    bool spin_fx_active;
    public int spin_fx_duration;
    float spin_fx_duration_count;

    Transform _transform;

    void Awake () 
    {
        _transform = transform; 
    }
	// Use this for initialization
    void Start () 
    {
        // itemGuiGameObject is declared at the end of the class; Start replaces any Inspector
        // value with child 0.
        itemGuiGameObject = _transform.GetChild(0).gameObject; 

        // Both subscriptions are dropped in OnCleanUp.
        GameEventManager.Restart += RestartEvent;
        GameEventManager.GameCleanUp += OnCleanUp;
    }
	
    // Clean up references when destroying old game mode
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

        GameEventManager.TriggerMagnetItemCollected();

        itemGuiGameObject.SetActive(false);
    }

    public float myUpdateDeltaTime = 0.095f; 
    public GameObject itemGuiGameObject;
}
