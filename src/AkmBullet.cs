using UnityEngine;

/// <summary>
/// Rifle bullet whose blood effect plays only if a BloodParticle child exists.
/// </summary>
public class AkmBullet : Bullet {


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
