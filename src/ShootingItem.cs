/*
 * Implements a turret that fires pooled bullets alternately from two gun transforms. Start creates
 * AmmoPerClip Bullet instances parked at stackPosition and loads a clip. Update fires whenever
 * ShootTimer passes ShootSpeed times shotSpread, and reloads once the clip is empty. While the
 * clip is full and rotation is enabled, it turns toward a random direction chosen at each reload.
 */
using UnityEngine;

public class ShootingItem : MonoBehaviour 
{
    public int AmmoPerClip = 6;
    public int Damage = 10;
    public float Range = 20.0f;
    public float Force = 20.0f;
    public float ReloadTime = 3.0f;
    public float shotSpread = 1.0f; 

    private float ShootSpeed = 0.95f; 
    private int CurAmmo;
    private float ShootTimer;
    private Vector3 randomDirection;
    public bool IsRotationEnabled; 
    public Transform gun1;
    public Transform gun2;
    Transform _transform;
	// Use this for initialization
	void Start () 
    {
        _transform = transform; 

		maximumBulletInstanceCount = AmmoPerClip; 
		// The pool holds exactly one clip's worth of bullets.
		bullet_instances = new Bullet[maximumBulletInstanceCount]; 
		for (int i=0; i<maximumBulletInstanceCount; ++i) {
			bullet_instances[i] = (Instantiate (bulletPrefab, stackPosition, _transform.rotation) as GameObject).GetComponent<Bullet>();
		}

        Reload();
	}
	public static Vector3 stackPosition = new Vector3(-9999, -9999, -9999);

    void Update()
    {
        if (CurAmmo > 0)
        {           
            if (ShootTimer > ShootSpeed*shotSpread)
                Fire();
            else if (IsRotationEnabled && CurAmmo == AmmoPerClip)
                Rotate();
        }
        else
            Reload();

        ShootTimer += Time.deltaTime;
    }

    //**** P R I V A T E ********

    void Reload()
    {
        CurAmmo = AmmoPerClip;
        // A negative timer creates the reload delay: with ReloadTime 3 and the default threshold
        // of 0.95, the next shot comes about 3.95 s later.
        ShootTimer = -ReloadTime;
        randomDirection = new Vector3(Random.Range(-20, 20), Random.Range(-29, 29), 1.0f);
    }

    void Fire()
    {
        CurAmmo--;
        ShootTimer = 0.0f;

        Vector3 burstPodPosition;
        // Create a new shot and position it either gun1/gun2
        if (CurAmmo % 2 == 0)
            burstPodPosition = gun1.transform.position;
        else
            burstPodPosition = gun2.transform.position;

			Bullet bullet = GetNextAvailableInstance ();
			// A null result means every pooled bullet is in use; the round is spent without a
			// shot.
			if (bullet != null) {
				bullet.Shoot(burstPodPosition, _transform.rotation);
				bullet.rigidbody.AddForce(_transform.forward * Force, ForceMode.Impulse);
			}

    }

    void Rotate()
    {
        // A factor of 1 times deltaTime makes the turn ease toward the target direction rather
        // than snap to it.
        _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.LookRotation(randomDirection), Time.deltaTime * 1);
    }

	public GameObject bulletPrefab; 


	int maximumBulletInstanceCount;
	Bullet[] bullet_instances;

	Bullet GetNextAvailableInstance() {
		for (int i=0; i<maximumBulletInstanceCount; i++) {
			// A set enabledFlag marks a bullet as in use; the first free one is returned.
			if (!bullet_instances[i].enabledFlag) {
				return bullet_instances[i];
			}
		}
		return null; 
	}
}
