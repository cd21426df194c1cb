/*
 * Spawns splash prefabs where a Player-tagged collider crosses this trigger's bounds: once on
 * entry, once on exit, and on each physics step it stays while the game is running. Entering also
 * removes the player's shield and raises the jump-out-of-water event with the contact point.
 */
using UnityEngine;

public class WaterSplasher : MonoBehaviour
{
	private int AmountToGenerate = 1;
	private float Range = 6;
	public GameObject Prefab;

	void SplashPoint(Vector3 point)
	{
		for(int i=0; i<AmountToGenerate; i++)
		{
			// Scatters the splash by up to ±6 units in x and z around the point, keeping its
			// height.
			Vector3 correctedPoint = new Vector3 (point.x + Random.Range(-Range, Range), point.y, point.z + Random.Range(-Range, Range));
			Instantiate (Prefab, correctedPoint, Quaternion.identity);
		}
	}

	void Splash(ContactPoint[] points)
	{
		for(int i=0; i<points.Length; i++)
		{
			SplashPoint (points[i].point);
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != "Player") return;

		// The point on this trigger's bounds nearest the player's position serves as the splash
		// spot.
		Vector3 playerPos = collider.ClosestPointOnBounds (other.gameObject.transform.position);

		Managers.Game.PlayerAbilities.DeactivateShield ();
		
		SplashPoint(playerPos);

		GameEventManager.TriggerJumpOutOfWater_Begin (playerPos);		
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag != "Player") return;

		Vector3 playerPos = collider.ClosestPointOnBounds (other.gameObject.transform.position);
		
		SplashPoint(playerPos);
	}

	public void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag != "Player") return;
		if (!Managers.Game.IsGameRunning()) return;

		Vector3 playerPos = collider.ClosestPointOnBounds (other.gameObject.transform.position);
		SplashPoint(playerPos);
	}


}
