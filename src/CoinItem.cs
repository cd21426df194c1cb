/*
 * Implements a collectible coin that reports collection once per run. A Player trigger entry, or a
 * direct ForceTriggerCollision call such as the one from MagnetPlayerItem, raises the
 * coin-collected event. It then hides child 2 and plays one or two particle sprays, which
 * StopSpray turns off 0.7 s later. Restart moves the coin back to the position recorded in Start
 * and shows it again.
 */
using UnityEngine;

public class CoinItem : MonoBehaviour 
{
    public Vector3 rotationVelocity;

    public Vector3 initPosition;

    public bool collected;

    public GameObject itemGuiGameObject; 

    Transform _transform;
    GameObject coinSpray;
    GameObject coinSpray2x;

    void Awake () 
    {
        _transform = transform; 
    }

    // Use this for initialization
    void Start () 
    {
        // Recorded so that Restart can undo any movement, such as a magnet pulling the coin.
        initPosition = _transform.position; 

        // Child order is fixed: 0 is the normal spray, 1 the doubled spray, 2 the object hidden on
        // collection.
        itemGuiGameObject = _transform.GetChild(2).gameObject; 

        coinSpray = _transform.GetChild(0).gameObject;
        coinSpray2x = _transform.GetChild(1).gameObject;
        

        GameEventManager.Restart += RestartEvent;
        GameEventManager.GameCleanUp += OnCleanUp;
	}
    
    // Clean up references when destroying old game mode
    void OnCleanUp()
    {
        CancelInvoke();

        GameEventManager.Restart -= RestartEvent;
        GameEventManager.GameCleanUp -= OnCleanUp;
    }

    void RestartEvent()
    {
        CancelInvoke();

        collected =false; 
        itemGuiGameObject.SetActive(true);
        _transform.position = initPosition; 
        coinSpray.SetActive(false);
        coinSpray2x.SetActive(false);

    }

    void OnTriggerEnter(Collider other)
	{	
        if(other.gameObject.tag != "Player")
        {
            //Collisions with birungs etc fire this event
            Debug.Log("Coin collider: " + other.gameObject.tag);
            return; 
        }
        ForceTriggerCollision(); 
    }

    public void ForceTriggerCollision()
    {
        // Repeat calls do nothing until Restart clears collected.
        if(collected)
        {
            return; 
        }

        collected = true;
        
            GameEventManager.TriggerCoinCollected();

            itemGuiGameObject.SetActive(false);

            // The doubled spray plays only while the Multiplier ability is active; the normal
            // spray always plays.
            if(Managers.Game.PlayerAbilities.IsAbilityActive(PlayerAbility.Abilities.Multiplier))
            {
                coinSpray2x.SetActive(true);
                coinSpray2x.particleEmitter.enabled = true;
                coinSpray2x.particleEmitter.Emit(); 
            }

                    coinSpray.SetActive(true);
                    coinSpray.particleEmitter.enabled = true;
                    coinSpray.particleEmitter.Emit(); 
            Invoke("StopSpray", 0.7f); 
            
    }

    void StopSpray()
    {
            // Also drops any other pending invoke on this coin.
            CancelInvoke(); 
            coinSpray.particleEmitter.enabled = false; 
            coinSpray.SetActive(false);
            
            coinSpray2x.particleEmitter.enabled = false; 
            coinSpray2x.SetActive(false);
            
    }
}
