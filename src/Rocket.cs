using UnityEngine;

/// <summary>
/// Rocket that turns to face its velocity and explodes on ground or enemies.
/// </summary>
public class Rocket : Bullet {
	private Vector2 previousPosition;

	// Use this for initialization
	void Start () {
		AudioSource rocketSound = base.GetComponentInChildren<AudioSource> ();
		if (rocketSound) {
			rocketSound.volume = PlayerPrefs.GetFloat (Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		}
	}
	
	// Update is called once per frame
	public override void Update () {
		// The Rigidbody2D check keeps the base update and the rotation from running without a
		// body.
		if (GetComponent<Rigidbody2D> ()) {
			base.Update ();

			//fix the rotation issue when the rocket is fired
			Vector2 normalizedVelocity = GetComponent<Rigidbody2D> ().velocity.normalized;
			float angle = Mathf.Atan2 (normalizedVelocity.y, normalizedVelocity.x);
			transform.rotation = Quaternion.Euler (0, 0, angle * Mathf.Rad2Deg);
		}
	}

	public override void Shoot(Vector2 direction)
	{
		base.Shoot (direction);
	}

	public override void DestroyBullet()
	{
		Destroy (this.gameObject, 0.1f);
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{
		if (coll2D.gameObject.tag == "Ground" || coll2D.gameObject.tag == "Enemy")
		{
			// Child 1 is the optional fire explosion; child 0 is the blast, activated below.
			if (transform.childCount > 1) {
				transform.GetChild (1).gameObject.GetComponent<RocketExplosion> ().Explode ();
			}

			//disable the ground collider, it's not needed anymore
			GetComponent<Collider2D>().enabled = false;
			GetComponent<SpriteRenderer>().enabled = false;
			//play the "explosion" particle effect
			this.transform.GetChild(0).gameObject.SetActive(true);

			if (this.ShooterWeapon.IsInRage == true) {
				// Rage makes the blast radius ten times larger, for example radius 0.5 becomes 5.
				this.transform.GetChild(0).gameObject.GetComponent<CircleCollider2D>().radius *= 10;
			}

			// Stops the blast collider from colliding again with the object the rocket hit.
			Physics2D.IgnoreCollision(this.transform.GetChild(0).GetComponent<Collider2D>(), coll2D);

			//destroy the bullet
			DestroyBullet();
		}
	}
}
