/*
 * Acts as an arcing projectile: Shoot applies a one-time force instead of setting velocity, and on
 * hitting ground or a character-tagged object it hides its sprite, explodes through its first
 * child and is removed after 0.1 seconds.
 */
using UnityEngine;

public class FLyingZombieBullet : Bullet {
	public Vector2 ShootForceMultiplier;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}

	public override void Shoot(Vector2 direction)
	{
		// Each axis is scaled separately, e.g. direction (1, 0.5) with multiplier (200, 400)
		// pushes with force (200, 200).
		this.GetComponent<Rigidbody2D>().AddForce(new Vector2(ShootForceMultiplier.x * direction.x, ShootForceMultiplier.y * direction.y));
	}

	public override void DestroyBullet()
	{
		GetComponent<SpriteRenderer> ().enabled = false;
		Destroy (this.gameObject, 0.1f);

		//fiery explosion
		if (this.transform.childCount > 0) {
			this.transform.GetChild (0).gameObject.GetComponent<RocketExplosion> ().Explode ();
		}
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{
		//chainsaw
		if (base.tag == Constants.ObjectTags.CHAINSAW_TAG && coll2D.tag == Constants.ObjectTags.ENEMY_TAG && transform.parent) {
			ChainSaw cs = transform.parent.GetComponent<ChainSaw> ();
			cs.PlayHitSound();
		}
		//chainsaw

		if (coll2D.gameObject.tag == "Ground" || coll2D.gameObject.tag == "Character")
		{
			if (base.tag == Constants.ObjectTags.BULLET_TAG) {
				DestroyBullet ();
			}
		}
	}
}
