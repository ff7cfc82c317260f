/*
 * Acts as the base projectile: a weapon spawns it, sets its shooter and damage, then calls Shoot
 * to set its Rigidbody2D velocity, and each frame Update removes it once it is too far from the
 * main camera or has stopped moving. Subclasses override Shoot, DestroyBullet and BleedEnemy to
 * change launch, removal and hit effects.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public float BulletSpeed;
	public float Damage;

	private Weapon shooterWeapon;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	public virtual void Update () {
		//if the bullet is too far away Destroy it
		if (Mathf.Abs (Vector2.Distance (transform.position, Camera.main.transform.position)) >= Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA && base.tag == Constants.ObjectTags.BULLET_TAG) {
			DestroyBullet();
		}

		//destroy the bullet
		if (BulletSpeed != 0 && this.GetComponent<Rigidbody2D> ().velocity == Vector2.zero) {
			DestroyBullet ();
		}
	}

	public virtual void Shoot(Vector2 direction)
	{
		// Weapon.Shoot passes a normalized direction, so the resulting speed equals BulletSpeed,
		// e.g. direction (0.6, 0.8) with speed 10 gives velocity (6, 8).
		this.GetComponent<Rigidbody2D>().velocity = new Vector2(direction.x * BulletSpeed, direction.y * BulletSpeed);
	}

	public virtual void DestroyBullet()
	{
		Destroy (this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{
		//chainsaw
		if (base.tag == Constants.ObjectTags.CHAINSAW_TAG && coll2D.tag == Constants.ObjectTags.ENEMY_TAG && transform.parent) {
			ChainSaw cs = transform.parent.GetComponent<ChainSaw> ();
			cs.PlayHitSound();
		}
		//chainsaw

		if (coll2D.gameObject.tag == "Ground" && base.tag == Constants.ObjectTags.BULLET_TAG)
		{
			DestroyBullet();
		}
	}

	public virtual void SetBulletRage()
	{
		
	}

	public Weapon ShooterWeapon
	{
		set {this.shooterWeapon = value;}
		get {return this.shooterWeapon;}
	}

	public virtual void BleedEnemy()
	{

	}
}
