/*
 * Fires a hand-held gun on a timer while the trigger is held and animates muzzle flashes and hand
 * sprites around each shot. Update counts time and calls Shoot, which spawns the bullet through
 * Weapon.Shoot, toggles flash sprites among this object's children, swaps hand sprites via
 * AnimateHandsTimer, and schedules DisableFireSprite and, for rockets, EnableRocketLauncherBullet
 * to reset them. pistolBulletFireSpriteIndexCounter flips between 0 and 1 so successive shots use
 * different flash children.
 */
using UnityEngine;

public class FireArm : Weapon
{
	public bool TwoHanded;
	public bool IsRocket;
	public bool IsShotgun;
	public Sprite LeftHandAnimationSprite;
	public Sprite RightHandAnimationSprite;
	public GameObject LeftHandSpriteObj;
	public GameObject RightHandSpriteObj;
	public Sprite OriginalLeftHandSprite;
	public Sprite OriginalRightHandSprite;

	private bool LeftHandShoot;
	private bool TwoHandShoot;

	private int pistolBulletFireSpriteIndexCounter;

    // Use this for initialization
    void Start()
    {
		pistolBulletFireSpriteIndexCounter = 0;
    }

    // Update is called once per frame
    public override void Update()
    {
		// Same timing as Weapon.Update: with FireRate 0.2 a shot fires on the first frame where
		// accumulated time reaches 0.2 s, and the counter restarts at 0, dropping any leftover.
		if (IsShooting)
		{
			shootIntervalCounter += Time.deltaTime;
			if (shootIntervalCounter >= this.FireRate)
			{
				shootIntervalCounter = 0;
				Shoot();
			}
		}
		else if(!TwoHanded)
		{
			// While not shooting, one-handed guns restore both hands' original sprites every
			// frame.
			LeftHandSpriteObj.GetComponent<SpriteRenderer>().sprite = OriginalLeftHandSprite;
			RightHandSpriteObj.GetComponent<SpriteRenderer>().sprite = OriginalRightHandSprite;
		}
    }

	protected override void Shoot()
	{
		base.Shoot();

		// The flash logic runs only when the first child's first child carries a SpriteRenderer.
		if (this.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>())
		{
			if (!TwoHanded)
			{
				// With index 0 this shows child 0 and its first flash, flips to 1 and hides child
				// 1; the next shot shows child 1 and the second flash, flips to 0 and hides child
				// 0, so shots alternate.
				this.transform.GetChild(pistolBulletFireSpriteIndexCounter).GetComponent<SpriteRenderer>().enabled = true;
				this.transform.GetChild(0).transform.GetChild(pistolBulletFireSpriteIndexCounter).GetComponent<SpriteRenderer>().enabled = true;
				pistolBulletFireSpriteIndexCounter = pistolBulletFireSpriteIndexCounter == 0 ? 1 : 0;
				this.transform.GetChild(pistolBulletFireSpriteIndexCounter).GetComponent<SpriteRenderer>().enabled = false;
			}
			else
			{
				if (!IsShotgun)
				{
					// Two-handed non-shotgun guns alternate the same way: show the current child,
					// flip the index, and the check below hides the newly selected one.
					this.transform.GetChild(pistolBulletFireSpriteIndexCounter).GetComponent<SpriteRenderer>().enabled = true;
					pistolBulletFireSpriteIndexCounter = pistolBulletFireSpriteIndexCounter == 0 ? 1 : 0;
				}
				else
				{
					// Shotguns always show child 0 and hide child 1, with no alternation.
					this.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
					this.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
				}

				if (!IsRocket)
				{
					this.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
				}

				if (!IsShotgun)
				{
					this.transform.GetChild(pistolBulletFireSpriteIndexCounter).GetComponent<SpriteRenderer>().enabled = false;
				}
			}
		}

		this.AnimateHandsTimer();

		// The flash stays visible for 0.05 s; rockets also get a 0.2 s delayed reset of their hand
		// sprites.
		Invoke("DisableFireSprite", 0.05f);

		if (IsRocket)
		{
			Invoke("EnableRocketLauncherBullet", 0.2f);
		}
	}

	public override void AimAndShoot(Vector2 shootDirection, bool shootFlag)
	{
		base.AimAndShoot(shootDirection, shootFlag);
	}

	void DisableFireSprite()
	{
		if (this.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>())
		{
			if (!TwoHanded)
			{
				this.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				this.transform.GetChild(0).transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
			}
			else
			{
				this.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;

				if (!IsRocket)
				{
					LeftHandSpriteObj.GetComponent<SpriteRenderer>().enabled = false;
					RightHandSpriteObj.GetComponent<SpriteRenderer>().enabled = true;

					LeftHandSpriteObj.GetComponent<SpriteRenderer>().sprite = OriginalLeftHandSprite;
					RightHandSpriteObj.GetComponent<SpriteRenderer>().sprite = OriginalRightHandSprite;
				}
			}
		}
	}

	void EnableRocketLauncherBullet()
	{
		LeftHandSpriteObj.GetComponent<SpriteRenderer>().enabled = false;
		RightHandSpriteObj.GetComponent<SpriteRenderer>().enabled = true;

		LeftHandSpriteObj.GetComponent<SpriteRenderer>().sprite = OriginalLeftHandSprite;
		RightHandSpriteObj.GetComponent<SpriteRenderer>().sprite = OriginalRightHandSprite;
	}

	protected override void AnimateHandsTimer()
	{
		if (!TwoHanded)
		{
			if (IsShooting)
			{
				// LeftHandShoot flips on each shot, so one-handed guns alternate which hand shows
				// its firing sprite.
				if (!LeftHandShoot)
				{
					LeftHandShoot = true;

					LeftHandSpriteObj.GetComponent<SpriteRenderer>().sprite = LeftHandAnimationSprite;
					RightHandSpriteObj.GetComponent<SpriteRenderer>().sprite = OriginalRightHandSprite;
				}
				else
				{
					LeftHandShoot = false;

					LeftHandSpriteObj.GetComponent<SpriteRenderer>().sprite = OriginalLeftHandSprite;
					RightHandSpriteObj.GetComponent<SpriteRenderer>().sprite = RightHandAnimationSprite;
				}
			}
		}
		else
		{
			if(!IsRocket && IsShooting)
			{
				LeftHandSpriteObj.GetComponent<SpriteRenderer>().sprite = LeftHandAnimationSprite;
				RightHandSpriteObj.GetComponent<SpriteRenderer>().sprite = RightHandAnimationSprite;
			}
		}
	}
}
