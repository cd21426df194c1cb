/*
 * Implements a shape-shift pickup. The first Player entry sends the shape-shift event with prefab
 * and a fixed 15-second duration, then hides child 0. Later entries are ignored until Restart
 * clears spin_fx_active and shows the child again.
 */
using UnityEngine;

public class ShapeShiftItem : MonoBehaviour 
{
    public Vector3 offset;
    public Vector3 rotationVelocity;
    public float recycleOffset;
    public float spawnChance;
    public GameObject prefab; 
    /// <summary>
    /// Duration sent with the event; being const, it cannot be changed in the Inspector.
    /// </summary>
    public const int ABILITY_DURATION = 15; 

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
        itemGuiGameObject = _transform.GetChild(0).gameObject; 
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

        // A missing prefab is logged, and the pickup stays available because the guard flag has
        // not been set yet.
        if(prefab == null)
        {
            Debug.LogError("ShapeshiftItem - Prefab not set");

            return; 
        }

        if(spin_fx_active)
        {
            return; 
        }

        spin_fx_duration_count = 0;
        spin_fx_active = true;

        GameEventManager.TriggerShapeShiftItemCollected(prefab, ABILITY_DURATION); 
        itemGuiGameObject.SetActive(false);
    }
}
