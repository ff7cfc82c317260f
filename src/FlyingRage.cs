/*
 * Keeps this flying enemy at height startPositionY and has it fire a bullet at the current
 * character on a repeating timer. The timer cancels itself once Killed is set. Trigger contacts
 * with any of six weapon tags deal damage, but only after appearedOnScreen is set and before
 * Killed.
 */
using UnityEngine;

/// <summary>
/// Flying enemy: keeps to startPositionY, throws bulletPrefab at the hero every shootInterval
/// seconds and is hit and killed by the hero's weapons as a Walker is.
/// </summary>
public class FlyingRage : Enemy {

	public GameObject bulletPrefab;
	public float shootInterval;

	protected override void Init() {
		base.Init();
		transform.position = new Vector3(transform.position.x, startPositionY, transform.position.z);
		// The first shot comes shootInterval seconds after Init, then one every shootInterval
		// seconds.
		InvokeRepeating("ProcessShoot", shootInterval, shootInterval);
	}

	protected virtual void ProcessShoot() {
		if (Killed) {
			CancelInvoke("ProcessShoot");
			return;
		}
		GameObject bulletObject = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
		Bullet bullet = bulletObject.GetComponent<Bullet>();
		// Without a GameDirector the shot aims at the world origin.
		Vector2 target = GameDirector ? (Vector2)GameDirector.characterManager.CurrentCharacter.transform.position : Vector2.zero;
		bullet.Shoot((target - (Vector2)transform.position).normalized);
		// Stops the new bullet from colliding with the enemy that fired it.
		Physics2D.IgnoreCollision(GetComponent<Collider2D>(), bulletObject.GetComponent<Collider2D>(), true);
	}

	private void OnTriggerEnter2D(Collider2D coll2D) {
		HitByWeapon(coll2D);
	}

	/// <summary>
	/// This runs on every physics step while the overlap lasts, so one weapon contact can deal
	/// damage repeatedly.
	/// </summary>
	private void OnTriggerStay2D(Collider2D coll2D) {
		HitByWeapon(coll2D);
	}

	private void HitByWeapon(Collider2D coll2D) {
		string hitTag = coll2D.gameObject.tag;
		bool weaponHit = hitTag == Constants.ObjectTags.BULLET_TAG || hitTag == Constants.ObjectTags.LASER_TAG
			|| hitTag == Constants.ObjectTags.FLAME_TAG || hitTag == Constants.ObjectTags.CHAINSAW_TAG
			|| hitTag == Constants.ObjectTags.ROCKET_TAG || hitTag == Constants.ObjectTags.ROCKET_BLAST_TAG;
		if (!appearedOnScreen || Killed || !weaponHit) {
			return;
		}
		Bullet bullet = coll2D.gameObject.GetComponent<Bullet>();
		// Bullets fired during rage get the rage damage.
		if (bullet.ShooterWeapon && bullet.ShooterWeapon.IsInRage) {
			bullet.Damage = Constants.InGameSettings.RAGE_BULLET_DAMAGE;
		}
		ProcessDamage(bullet.Damage);
		// Only plain bullets make the enemy bleed; the other weapon tags deal damage alone.
		if (hitTag == Constants.ObjectTags.BULLET_TAG) {
			bullet.BleedEnemy();
		}
	}
}
