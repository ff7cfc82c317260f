/*
 * Serves as the base for weapons held by a character: AimAndShoot records the aim and trigger
 * state and turns the character and its hands toward the aim, and Update then calls Shoot every
 * FireRate seconds while the trigger is held. Shoot spawns ShootBulletPrefab at the spawn
 * transform, rotates it to the aim, links it to this weapon, doubles its damage in rage and
 * launches it along the normalized aim.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public Vector2 WeaponStartPosition;
	public Transform BulletSpawnObjectTransform;
	public Transform[] HandObjectsTransforms;

	[HideInInspector] public WeaponType weaponType;
	[HideInInspector] public GameObject characterObject;
	public GameObject ShootBulletPrefab;

	protected bool IsShooting;

	public float FireRate;
	/// <summary>
	/// Counts seconds since the last shot; it is reset to 0 after each shot and whenever the
	/// trigger is released.
	/// </summary>
	protected float shootIntervalCounter;

	protected Vector2 currentAimDirection;

	private bool isInRage;

	protected Vector2 ColliderOffsets;
	protected Vector2 ColliderSize;

	public enum WeaponType
	{
		DualPistolsWeaponType = 0,
		ShotgunWeaponType,
		AkmWeaponType,
		FlameThrowerWeaponType,
		RocketLauncherWeaponType,
		LaserWeaponType,
		ChainsawWeaponType
	}

	public bool IsInRage
	{
		get { return isInRage; }
		set { isInRage = value; }
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(IsShooting)
		{
			shootIntervalCounter += Time.deltaTime;
			if(shootIntervalCounter >= this.FireRate)
			{
				shootIntervalCounter = 0;
				Shoot();
			}
		}
	}

	protected virtual void Shoot()
	{
		GameObject bullet = Instantiate(ShootBulletPrefab, BulletSpawnObjectTransform.position, Quaternion.identity) as GameObject; // create a bullet at the bullet spwan position a do not rotate it
		Bullet b = bullet.GetComponent<Bullet>();

		float angle = Mathf.Atan2(currentAimDirection.y,currentAimDirection.x) * Mathf.Rad2Deg;
		b.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle));

		b.ShooterWeapon = this;
		// Only the new instance's damage changes, e.g. 10 becomes 20 while IsInRage is true.
		b.Damage = IsInRage ? b.Damage * 2 : b.Damage;
		b.Shoot(currentAimDirection.normalized);

		if(GetComponent<AudioSource>())
		{
			AudioClip audio = GetComponent<AudioSource>().clip;
			GetComponent<AudioSource>().PlayOneShot(audio,PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF,0.5f));
		}

		Physics2D.IgnoreCollision(GetComponent<Collider2D>(), characterObject.GetComponent<Collider2D>(), true);
	}

	public virtual void Aim(Vector2 shootDirection)
	{
		currentAimDirection = shootDirection;

		float angle = Mathf.Atan2(shootDirection.y,shootDirection.x) * Mathf.Rad2Deg;

		// Any angle of 90 or more, or -90 or less, means aiming left and turns the character 180
		// degrees about y.
		bool isRotated = ((angle >= 90.0 || angle <= -90.0) ? true : false);
		float boundAngle = angle;

		if(isRotated)
		{
			// Leftward hand angles are kept at least 45 degrees below straight up and 60 above
			// straight down: 100 becomes 135 and -120 becomes -150, while 160 or -170 pass
			// unchanged; rightward angles are clamped to -30..45.
			if(boundAngle > 0 && boundAngle < 135)
			{
				boundAngle = 135;
			}
			if(boundAngle < 0 && boundAngle > -150)
			{
				boundAngle = -150;
			}
		}
		else
		{
			boundAngle = Mathf.Clamp(angle,-30,45);
		}

		characterObject.transform.localRotation = Quaternion.Euler(0, isRotated ? 180 : 0, 0);

		//Animate hands
		characterObject.transform.GetChild(0).localRotation = isRotated ? Quaternion.Euler(180, 180, -boundAngle) : Quaternion.Euler(0, 0, boundAngle);
		// The first hand's parent gets the raw angle, while the character's first child gets the
		// bounded one.
		HandObjectsTransforms[0].parent.rotation = isRotated ? Quaternion.Euler(new Vector3(180, 0, -angle)) : Quaternion.Euler(new Vector3(0, 0, angle));
	}

	public virtual void AimAndShoot(Vector2 shootDirection, bool shootFlag)
	{
		this.IsShooting = shootFlag;
		// Releasing the trigger zeroes the counter, so the next press waits a full FireRate before
		// its first shot; while held, the count continues.
		shootIntervalCounter = (! this.IsShooting ? 0 : shootIntervalCounter); 

		if(shootFlag)
		{
			currentAimDirection = shootDirection;
		}
		else
		{
			// On release the aim and pose are left as they were.
			return;
		}

		float angle = Mathf.Atan2(shootDirection.y,shootDirection.x) * Mathf.Rad2Deg;
		bool isRotated = ((angle >= 90.0 || angle <= -90.0) ? true : false);
		float boundAngle = angle;
		if(isRotated)
		{
			if(boundAngle > 0 && boundAngle < 135)
			{
				boundAngle = 135;
			}
			if(boundAngle < 0 && boundAngle > -150)
			{
				boundAngle = -150;
			}
		}
		else
		{
			boundAngle = Mathf.Clamp(angle,-30,45);
		}

		characterObject.transform.localRotation = Quaternion.Euler(0, isRotated ? 180 : 0, 0);

		//Animate hands
		characterObject.transform.GetChild(0).localRotation = isRotated ? Quaternion.Euler(180, 180, -boundAngle) : Quaternion.Euler(0, 0, boundAngle);
		HandObjectsTransforms[0].parent.rotation = isRotated ? Quaternion.Euler(new Vector3(180, 0, -angle)) : Quaternion.Euler(new Vector3(0, 0, angle));
	}

	protected virtual void AnimateHandsTimer()
	{
	}

	public virtual void Minimize(bool minimizeFlag)
	{

	}
}
