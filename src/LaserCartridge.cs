/*
 * Acts as a bullet that cycles its MeshRenderer texture through bulletImages at bulletAnimFps
 * frames per second while it moves like a base Bullet.
 */
using UnityEngine;

public class LaserCartridge : Bullet {
	public Texture[] bulletImages;
	public float bulletAnimFps;
	private int currImageIndex;

	// Use this for initialization
	void Start () {
		// For example, bulletAnimFps 10 gives a 0.1 s interval; with no images the animation is
		// never started.
		float time = 1 / bulletAnimFps;
		currImageIndex = 0;
		if (bulletImages.Length > 0)
		{
			InvokeRepeating ("AnimateBullet", time, time);
		}
	}

	void AnimateBullet()
	{
		GetComponent<MeshRenderer> ().material.mainTexture = bulletImages [currImageIndex];
		// The modulo wraps the index, so with 3 images it runs 0, 1, 2, 0 and so on.
		currImageIndex = (currImageIndex + 1) % bulletImages.Length;
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}

	public override void Shoot(Vector2 direction)
	{
		base.Shoot (direction);
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{
	}
}
