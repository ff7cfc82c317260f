/*
 * Acts as a beam-shaped projectile that stores its direction in Shoot and then reapplies rotation
 * and velocity for it every frame, removing itself when far from the camera or on hitting ground
 * or a character.
 */
using UnityEngine;

public class ShoopLaser : Bullet {
	Vector2 currentShootDirection;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	public override void Update () {
		// Unlike Bullet.Update, this checks neither the tag nor a stopped velocity, so only
		// distance removes it here.
		if (Mathf.Abs (Vector2.Distance (transform.position, Camera.main.transform.position)) >= Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA) {
			DestroyBullet();
		}

		TraceBullet ();
	}

	private void TraceBullet()
	{
		if (currentShootDirection != Vector2.zero)
		{
			float angle = Mathf.Atan2(currentShootDirection.y,currentShootDirection.x) * Mathf.Rad2Deg;

			//fix the laser orientation when shooting
			this.transform.rotation = Quaternion.Euler(0, 0, angle);
			// Velocity is reset every frame, so the beam keeps a constant speed along the stored
			// direction; a zero direction leaves it unmoved.
			this.GetComponent<Rigidbody2D>().velocity = new Vector2(currentShootDirection.x * BulletSpeed, currentShootDirection.y * BulletSpeed);;
		}
	}

	public override void Shoot(Vector2 direction)
	{
		// Normalizing here makes speed equal BulletSpeed whatever the length of the direction
		// passed in.
		currentShootDirection = direction.normalized;
	}

	public override void DestroyBullet()
	{
		Destroy (this.gameObject, 0.1f);

		//fiery explosion
		if (this.transform.childCount > 0) {
			this.transform.GetChild (0).gameObject.GetComponent<RocketExplosion> ().Explode ();
		}
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{
		if (coll2D.gameObject.tag == "Ground" || coll2D.gameObject.tag == "Character")
		{
			DestroyBullet();
		}
	}

	public Vector2 CurrentShootDirection
	{
		set {currentShootDirection = value;}
		get {return currentShootDirection;}
	}
}
