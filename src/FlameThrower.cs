/*
 * Fires continuously without spawning bullets, instead switching a child trigger collider, a
 * particle system and a looping sound on or off with the trigger. Start links the child Bullet
 * back to this weapon and stops that collider from touching its own character.
 */
using UnityEngine;

public class FlameThrower : Weapon {
	// Use this for initialization
	void Start () {
		base.gameObject.GetComponentInChildren<Bullet> ().ShooterWeapon = this;
		Physics2D.IgnoreCollision (base.gameObject.GetComponentInChildren<Collider2D> (), characterObject.GetComponent<Collider2D> (), true);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public override void AimAndShoot(Vector2 shootDirection, bool shootFlag)
	{
		base.Aim (shootDirection);

		base.gameObject.GetComponentInChildren<Collider2D> ().enabled = shootFlag;
		AudioSource audio = GetComponent<AudioSource> ();
		if (shootFlag)
		{
			base.gameObject.GetComponentInChildren<ParticleSystem> ().Play ();

			// Volume is reread from the SFX preference, default 0.5, on each call, so a changed
			// setting applies while firing.
			audio.volume = PlayerPrefs.GetFloat (Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
			if (! audio.isPlaying)
			{
				audio.Play ();
			}
		}
		else
		{
			base.gameObject.GetComponentInChildren<ParticleSystem> ().Stop ();

			if (audio.isPlaying)
			{
				audio.Stop ();
			}
		}

		if (shootFlag)
		{
			RaycastHit2D hit = Physics2D.Raycast(BulletSpawnObjectTransform.position, shootDirection.normalized);
			// If the first collider along the aim ray from the spawn point is tagged as a boss
			// shield, the flame trigger enabled above is switched off again.
			if (hit && hit.collider.tag == Constants.ObjectTags.BOSS_SHIELD_TAG) {
				base.gameObject.GetComponentInChildren<Collider2D> ().enabled = false;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{
	}

	public override void Minimize(bool minimizeFlag)
	{
		if(minimizeFlag)
		{
			// A true call saves the current box offset and size before replacing them with fixed
			// values, and a false call restores the saved pair, so a true call must come before
			// each false one.
			ColliderOffsets = base.GetComponentInChildren<BoxCollider2D>().offset;
			ColliderSize = base.GetComponentInChildren<BoxCollider2D>().size;
			base.GetComponentInChildren<BoxCollider2D>().offset = new Vector2(7.79f, -0.106f);
			base.GetComponentInChildren<BoxCollider2D>().size = new Vector2(19.98f, 0.17f);
		}
		else
		{
			base.GetComponentInChildren<BoxCollider2D>().offset = ColliderOffsets;
			base.GetComponentInChildren<BoxCollider2D>().size = ColliderSize;
		}
	}
}
