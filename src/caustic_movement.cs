using UnityEngine;

public class caustic_movement : MonoBehaviour {

    public Transform myTransform;

    public float rotationSpeed = 100;
    public int dir = 1;
	// Update is called once per frame
	void Update () 
    {
        // Scaled by deltaTime for degrees per second; a dir of -1 reverses the spin.
        myTransform.Rotate(0, Time.deltaTime * rotationSpeed * dir, 0, Space.Self);
	}

}
