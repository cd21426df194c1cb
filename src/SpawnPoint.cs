/*
 * Marks a spawn location, drawn in the editor as a red wire sphere of radius 2.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public bool available = true;

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 2.0f);
    }
}
