/*
 * Works as a beam weapon that toggles a child trigger collider, its MeshRenderer and a looping
 * sound with the trigger rather than spawning bullets. AimAndShoot does not call the base version,
 * so Weapon.Update's timed Shoot is not started through it. Start links the child Bullet back to
 * this weapon and stops the trigger from touching the owning character.
 */
using UnityEngine;

public class Laser : Weapon {
	/// <summary>
	/// AimAndShoot reads the first two entries, so the array needs at least two.
	/// </summary>
	public Vector3[] linePositions;

	private float triggerScaleX;
	private float triggerPosX;

	// Use this for initialization
	void Start () {
		base.gameObject.GetComponentInChildren<Bullet> ().ShooterWeapon = this;
		Physics2D.IgnoreCollision (base.gameObject.GetComponentInChildren<Collider2D> (), characterObject.GetComponent<Collider2D> (), true);
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}

	public override void AimAndShoot(Vector2 shootDirection, bool shootFlag)
	{
		base.Aim (shootDirection);

		base.gameObject.GetComponentInChildren<Collider2D>().enabled = shootFlag;

		base.gameObject.GetComponentInChildren<MeshRenderer>().enabled = shootFlag;

		// Collision with the owning character's collider is ignored again on every call, not only
		// in Start.
		Physics2D.IgnoreCollision (base.gameObject.GetComponentInChildren<Collider2D> (), characterObject.GetComponent<Collider2D> (), true);

		AudioSource audio = GetComponent<AudioSource> ();
		if (shootFlag)
		{
			// Volume is reread from the SFX preference, default 0.5, on each call, so a changed
			// setting applies while firing.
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

		float originalLaserMagnitude = (linePositions[1] - linePositions[0]).magnitude;
		if (shootFlag)
		{
			RaycastHit2D hit = Physics2D.Raycast(BulletSpawnObjectTransform.position, shootDirection.normalized);
			// A boss shield first on the ray from the spawn point switches off the beam trigger
			// enabled above, so it raises no trigger contacts for that call.
			if (hit && hit.collider.tag == Constants.ObjectTags.BOSS_SHIELD_TAG) {
				originalLaserMagnitude = hit.distance;
				base.gameObject.GetComponentInChildren<Collider2D> ().enabled = false;
			}
		}
	}

	public override void Minimize(bool minimizeFlag)
	{
		if(minimizeFlag)
		{
			// A true call saves the trigger object's local x scale and x position, then sets x
			// scale 70 and x position 35, half of 70; y and z are kept.
			triggerScaleX = base.GetComponentInChildren<Collider2D>().gameObject.transform.localScale.x;
			triggerPosX = base.GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.x;
			base.GetComponentInChildren<Collider2D>().gameObject.transform.localScale = new Vector3(70, base.GetComponentInChildren<Collider2D>().gameObject.transform.localScale.y, base.GetComponentInChildren<Collider2D>().gameObject.transform.localScale.z);
			base.GetComponentInChildren<Collider2D>().gameObject.transform.localPosition = new Vector3(35f, base.GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.y, base.GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.z);
		}
		else
		{
			// Only x is restored; a false call with no earlier true call sets both scale and
			// position x to 0, the fields' default.
			base.GetComponentInChildren<Collider2D>().gameObject.transform.localScale = new Vector3(triggerScaleX, base.GetComponentInChildren<Collider2D>().gameObject.transform.localScale.y, base.GetComponentInChildren<Collider2D>().gameObject.transform.localScale.z);
			base.GetComponentInChildren<Collider2D>().gameObject.transform.localPosition = new Vector3(triggerPosX, base.GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.y, base.GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.z);
		}
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{
	}
}
