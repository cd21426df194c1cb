/*
 * Resets x to its Start value every physics step, so the object only moves in y and z.
 */
using UnityEngine;

public class Force2D : MonoBehaviour
{
	private Transform trans;
	private Rigidbody body;
	private float x;
	public void Start() {
		trans = transform;
		x = trans.position.x;
		 
	}	
	public void FixedUpdate () {
		var point = trans.position;
		point.x = x;
		trans.position = point;
	}

}
