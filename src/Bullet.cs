using UnityEngine;

/// <summary>
/// Pooled bullet that is never destroyed. StopBullet parks it at ShootingItem.stackPosition, and
/// Shoot reuses it.
/// </summary>
public class Bullet : MonoBehaviour 
{		
	private float StartTime;			   // Used to calculate if the object has passed its lifetime
	public  bool  enabledFlag;

	private Transform   _transform;
	private Rigidbody   _rigidbody;
	private GameObject  itemGuiGameObject; // Game object of the item (mesh, materials, etc) for use hiding the item visually on explode instead of destroying
	private TrailRenderer trail;

	public GameObject Prefab;

	private int AmountToGenerate = 8;
	private float Range = 8;
	private AudioSource bulletFiredSound;

	void Start ()
	{
		_transform = transform;
		_rigidbody = rigidbody;
		StartTime = Time.time;

        bulletFiredSound = null;
     
        itemGuiGameObject = _transform.GetChild(0).gameObject; // Get the Game object of the item
        trail = GetComponentInChildren<TrailRenderer>();
	}

	/// <summary>
	/// Shoot the specified Item with position and rotation.
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="rot">Rotation.</param>
	public void Shoot (Vector3 pos, Quaternion rot)
	{
		_transform.position = pos;
		_transform.rotation = rot;
		StartTime = Time.time;
		enabledFlag = true;

		itemGuiGameObject.SetActive(true); // Enables a gameobject sometimes disabled on explode instead of destroying
        trail.enabled = true;

        // Stops any sound left from the previous shot, so a reused bullet never plays two at once.
        StopBulletFiredSound();
        bulletFiredSound = Managers.Audio.PlayBulletFiredSound(_transform);
	}

	void Update ()
	{
		// Lifetime is 6 s from the last Shoot, or from Start if never shot.
		if(Time.time - StartTime >= 6f) StopBullet();
	}

	void StopBullet ()
	{
		trail.enabled = false;
        _rigidbody.velocity = Vector3.zero;
		_rigidbody.angularVelocity = Vector3.zero;
		_transform.position = ShootingItem.stackPosition;
		enabledFlag = false;
	}

	void OnTriggerEnter(Collider other)
	{
		// Keeps a parked bullet, or one that has already hit, from hitting again.
		if (!enabledFlag) return;
        if (other.gameObject.tag != "Player") return;

		// Cleared before anything else, so further contacts during the 0.3 s before hiding do not
		// count another hit.
		enabledFlag = false;
		Managers.Game.BulletHit ();
	    StopBulletFiredSound();
	    Managers.Audio.PlayBulletHitSound();

        ExplodePoint (_transform.position);
        // The model stays visible for 0.3 s while the explosion plays. After that the bullet is
        // hidden and parked.
        Invoke ("HideGuiObject",0.3f);
	}

    void StopBulletFiredSound()
    {
        if (bulletFiredSound != null)
        {
            bulletFiredSound.Stop();
            Destroy (bulletFiredSound.gameObject);
            bulletFiredSound = null;
        }
    }

	void ExplodePoint(Vector3 point)
	{
		for(int i=0; i<AmountToGenerate; i++)
		{
			// Eight pieces, scattered up to 8 units on x and z around the hit point.
			Vector3 correctedPoint = new Vector3 (point.x + Random.Range(-Range, Range), point.y, point.z + Random.Range(-Range, Range));
			Instantiate (Prefab, correctedPoint, Quaternion.identity);
		}

	}

	void HideGuiObject()
	{
		StopBullet ();
		itemGuiGameObject.SetActive(false);
	}

}
