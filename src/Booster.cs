/*
 * Raises the begin-boost event when a Player-tagged collider enters this trigger, and the
 * end-boost event when it leaves.
 */
using UnityEngine;

public class Booster : MonoBehaviour 
{
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			GameEventManager.TriggerBeginBoost ();
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			GameEventManager.TriggerEndBoost ();
		}
	}

}
