/*
 * Implements a portal that spins in Update. On any trigger entry it raises the portal event with
 * its portal_id and plays its AudioSource. Entry starts a faster spin for spin_fx_duration
 * seconds, during which further entries are ignored. It checks no tag.
 */
using UnityEngine;

public class PortalItem : MonoBehaviour 
{
    public Vector3 offset;
    public Vector3 rotationVelocity;
    public float recycleOffset;
    public float spawnChance;
    public int portal_id;
    bool spin_fx_active;
    public int spin_fx_duration;
    float spin_fx_duration_count;
	// Use this for initialization
	void Start () 
    {
        // Released in OnDestroy, so the static event keeps no destroyed portal.
        GameEventManager.GameOver += GameOver;

	}

    void OnDestroy()
    {
        GameEventManager.GameOver -= GameOver;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if(spin_fx_active)
        {
            // The active spin is 100 times rotationVelocity in degrees per second; for example (0,
            // 2, 0) turns 200 degrees a second.
            transform.Rotate(rotationVelocity * 100.0f * Time.deltaTime);
            spin_fx_duration_count += Time.deltaTime; 

            // Once the count passes the duration the spin slows again and the portal accepts a new
            // entry.
            if(spin_fx_duration_count > spin_fx_duration)
            {
                spin_fx_active = false; 
            }
        }
        else
        {
            transform.Rotate(rotationVelocity * Time.deltaTime);
        }
	
	}
    void GameOver(bool canRevive)
    {
        
    }
    void OnTriggerEnter()
    {
        if(spin_fx_active)
        {
            return; 
        }

        spin_fx_duration_count = 0;
        spin_fx_active = true; 

        GameEventManager.TriggerPortalItemCollected(portal_id); 

        GetComponent<AudioSource>().Play();
    }
}
