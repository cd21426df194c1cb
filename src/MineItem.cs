/*
 * Implements a mine pickup that fires once per run. The first Player entry raises the
 * mine-collected event and spawns AmountToGenerate copies of Prefab scattered around the mine. It
 * then hides child 0 a quarter second later. Restart cancels a pending hide, clears collected and
 * shows the child; OnCleanUp unsubscribes and cancels too.
 */
using UnityEngine;

public class MineItem : MonoBehaviour 
{
    public GameObject Prefab;
    int AmountToGenerate = 5;
    float Range = 5;
    Transform _transform; 

    public GameObject itemGuiGameObject;
    bool collected; 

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

    // Clean up references when destroying old game mode
    void OnCleanUp()
    {
        GameEventManager.Restart -= RestartEvent;
        GameEventManager.GameCleanUp -= OnCleanUp;

        CancelInvoke();
    }

    void RestartEvent()
    {
        CancelInvoke(); 
        collected = false; 
        itemGuiGameObject.SetActive(true);
    }
	
    void OnTriggerEnter(Collider other)
    {
        // Checked before the tag, so after collection every entry returns at once until Restart.
        if (collected)
            return;

        if(other.gameObject.tag != "Player")
        {
            return; 
        }
        collected = true; 

        GameEventManager.TriggerMineItemCollected();
        
        // Generate explosion
         ExplodePoint(_transform.position);
    
       // The delay keeps the object visible briefly while the spawned prefabs appear.
       Invoke("HideGuiObject", 0.25f); 
    }

    // Spawns <AmountToGenerate> prefabs within <Range> around <Point>
    void ExplodePoint(Vector3 point)
    {
        for (int i = 0; i < AmountToGenerate; i++)
        {
            // Calculate explosion position
            Vector3 pos = new Vector3(point.x + Random.Range(-Range, Range), point.y, point.z + Random.Range(-Range, Range));
            // Generate explosion gameobject
            Instantiate(Prefab, pos, Quaternion.identity);
        }
    }

    void HideGuiObject()
    {
        itemGuiGameObject.SetActive(false);
    }

}
