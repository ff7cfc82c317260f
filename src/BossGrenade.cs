/*
 * Acts as a bullet that hides its sprite and explodes when it reaches ground or a character-tagged
 * object; movement and out-of-range removal come from the base Bullet.Update.
 */
using UnityEngine;

public class BossGrenade : Bullet {


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}

	public override void DestroyBullet()
	{
		if (GetComponent<SpriteRenderer> ()) {
			GetComponent<SpriteRenderer> ().enabled = false;
		}
		// Removal is deferred by 0.1 seconds, so the explosion started below runs while the object
		// still exists; the sprite is hidden first so the grenade vanishes at once.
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
			// Only objects still tagged as bullets are destroyed here; a chainsaw-tagged one just
			// plays its hit sound above.
			if (base.tag == Constants.ObjectTags.BULLET_TAG) {
				DestroyBullet ();
			}
		}
	}
}
