using UnityEngine;

/// <summary>
/// Flame particle bullet with no behaviour beyond the base Bullet.
/// </summary>
public class FlameThrowerBullet : Bullet {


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
}
