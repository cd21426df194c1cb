/*
 * Holds position, rotation and scale offset vectors editable in the Inspector.
 */
using UnityEngine;

public class MeshOffset : MonoBehaviour {

	public Vector3 positionOffset;
	public Vector3 rotationOffset;
	public Vector3 scaleOffset;
}
