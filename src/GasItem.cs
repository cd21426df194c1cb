/*
 * Turns on emission of the child Bubbles3 particle emitter when the object starts.
 */
using UnityEngine;

public class GasItem : MonoBehaviour 
{
    Transform _transform;

    void Awake () 
    {
        _transform = transform; 
    }

    void Start () 
    {
        _transform.FindChild("Bubbles3").GetComponent<ParticleEmitter>().emit = true;
    }
	
}
