using UnityEngine;

/// <summary>
/// Melee weapon: like the flamethrower, its child bullet with the chainsaw tag collides only while
/// the trigger is held, and the saw's sound runs meanwhile.
/// </summary>
public class ChainSaw : Weapon {

	public AudioClip HitSoundClip;

	void Start () {
		base.gameObject.GetComponentInChildren<Bullet> ().ShooterWeapon = this;
		// Keeps the blade from touching its own character.
		Physics2D.IgnoreCollision (base.gameObject.GetComponentInChildren<Collider2D> (), characterObject.GetComponent<Collider2D> (), true);
	}

	public override void AimAndShoot(Vector2 shootDirection, bool shootFlag)
	{
		base.Aim (shootDirection);

		base.gameObject.GetComponentInChildren<Collider2D> ().enabled = shootFlag;
		AudioSource audio = GetComponent<AudioSource> ();
		if (shootFlag)
		{
			audio.volume = PlayerPrefs.GetFloat (Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
			if (! audio.isPlaying)
			{
				audio.Play ();
			}
		}
		else if (audio.isPlaying)
		{
			audio.Stop ();
		}
	}

	/// <summary>
	/// Called by the blade when it cuts into an enemy.
	/// </summary>
	public void PlayHitSound() {
		GetComponent<AudioSource> ().PlayOneShot (HitSoundClip, PlayerPrefs.GetFloat (Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
	}
}
