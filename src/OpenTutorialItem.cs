/*
 * Opens the tutorial numbered tutorial_index each time the Player enters the trigger, with no
 * once-only guard.
 */
using UnityEngine;

public class OpenTutorialItem : MonoBehaviour 
{
    public int tutorial_index; 
    
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag != "Player")
        {
            return; 
        }
        GameEventManager.TriggerOpenTutorial(tutorial_index);
    }


}
