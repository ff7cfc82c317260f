using UnityEngine;

/// <summary>
/// Pistol bullet; bleeds only if a BloodParticle child exists.
/// </summary>
public class PistolBullet : Bullet {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}

	public override void Shoot(Vector2 direction)
	{
		base.Shoot (direction);
	}

	public override void BleedEnemy()
	{
		if (transform.GetComponentInChildren<BloodParticle> ()) {
			transform.GetComponentInChildren<BloodParticle> ().Bleed ();
		}
	}
}
