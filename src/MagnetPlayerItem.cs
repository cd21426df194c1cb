/*
 * Pulls nearby coins toward the parent transform each frame and collects those within reach. The
 * coin list is gathered once in Start by the CoinItem tag, so coins created later are not
 * attracted.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagnetPlayerItem : MonoBehaviour 
{
    GameObject[] coins;
    List<CoinItem> coins_scripts;
    float range = 900.0f;
    Transform _transform; 
    float attract_time = 0.08f; 

	// Use this for initialization
    void Start () 
    {
        _transform = transform; 

        coins = GameObject.FindGameObjectsWithTag("CoinItem");

        coins_scripts = new System.Collections.Generic.List<CoinItem>();

        foreach(GameObject g in coins)
        {
           coins_scripts.Add(g.GetComponent<CoinItem>()); 
        }
	}

    void Update()
    {
        for(int i = 0; i < coins.Length; i++)
        {
            // Index i matches in both arrays because both are filled in the same loop; collected
            // coins stay where they are.
            if(coins_scripts[i].collected==true)
            {
                continue; 
            }

            GameObject c = coins[i];

            // Squared distances avoid a square root: 80 is about 8.9 units for collection, and a
            // range of 900 is 30 units for attraction.
            float dsqrMagnitude = (_transform.position - c.transform.position).sqrMagnitude;

            // Actually collect coin if close enough
            if(dsqrMagnitude < 80.0f) 
            {
                ForceTriggerCollision(coins_scripts[i]); 
            }

            // Move coin if close enough
            if(dsqrMagnitude < range) 
            {
                // Distance is measured from this object, but coins move toward its parent. With a
                // deltaTime of 0.016, t is SmoothStep(0,1,0.2) = 0.104, about a tenth of the gap
                // per frame.
                c.transform.position = Vector3.Lerp (c.transform.position, _transform.parent.position, Mathf.SmoothStep (0.0f, 1.0f, Time.deltaTime / attract_time));
            }
        }

    }
    void ForceTriggerCollision(CoinItem ci)
    {
        if(ci != null)
        {
            ci.ForceTriggerCollision(); 

        }
    }
}
