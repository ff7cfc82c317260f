/*
 * Ground enemy: Init lowers it on iPad, places it at the start height and sets the device scale.
 * Jumpers get lower gravity and a timed jump every 1.5 s, and they move by direct position steps
 * instead of base movement. Weapon-tagged triggers deal damage once it is on screen, and a kill
 * updates stats and the kill streak.
 */
using UnityEngine;

public class Walker : Enemy {
		
	public bool Jumper;
	
	private float JumpForce = 480f;
	private float JumpInterval = 1.5f;
	private float gravityScale = 0.7f;

	void Start () {
		Init();
	}
	
	protected override void Init() {
		base.Init();
		
		// Both heights are adjusted before the position is set below, so it spawns at the lowered
		// height on iPad.
		startPositionY = DeviceOptions.IsIpad() ? startPositionY - Constants.InGameSettings.IPAD_ZOMBIE_GROUND_DELTA_Y : startPositionY;
		MinimizeNewPositionY = DeviceOptions.IsIpad() ? MinimizeNewPositionY - Constants.InGameSettings.IPAD_ZOMBIE_GROUND_DELTA_Y : MinimizeNewPositionY;
		
		transform.position = new Vector3(transform.position.x, startPositionY, transform.position.z);
		
		if (Jumper) {
			GetComponent<Rigidbody2D>().gravityScale = gravityScale;
			InvokeRepeating ("JumpZombie", JumpInterval, JumpInterval);
		}
		
		maximizeScaleConst = DeviceOptions.IsIpad() ? IpadScaleConst : IphoneScaleConst;
		transform.localScale = new Vector3(maximizeScaleConst, maximizeScaleConst, maximizeScaleConst);
		// Taken after device scaling so JumpMove can restore that size when not minimized.
		startScale = transform.localScale;
	}
	
	private void JumpZombie() {
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, JumpForce));
	}
	
	public override void Update () {
		base.Update();
	}
	
	public override void Move(Vector2 directionVector) {
		if (!Jumper) {
			base.Move(directionVector);
		} else {
			JumpMove();
		}
	}
		
	private void JumpMove() {
		if (Minimized) {
			// A minimized jumper shrinks only while ShouldMinimize is set.
			if (ShouldMinimize) {
				transform.localScale = new Vector3(Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST);					
			}
		} else {
			transform.localScale = startScale;
		}
		
		// x always drops by MoveSpeed × deltaTime, and removal then depends on which side
		// endPosition lies.
		transform.position = new Vector3(transform.position.x - MoveSpeed * Time.deltaTime, transform.position.y, transform.position.z);
		
		if (endPosition.x > 0f) {
			if (transform.position.x >= endPosition.x) {
				RemoveCharacterFromScene();
			}
		}
		else if (endPosition.x < 0f) {
			if (transform.position.x <= endPosition.x) {
				RemoveCharacterFromScene();
			}
		}
	}
	
	/// <summary>
	/// After a kill, MustDestroy blocks further damage, and the jump invoke is stopped so the body
	/// does not keep jumping.
	/// </summary>
	protected override void ProcessDamage(float damage) {
		if (MustDestroy) {
			return;
		}
		GetHit(damage);
		if (Health <= 0f) {
			Killed = true;
			GlobalStats.LevelKillsCounter++;
			GlobalStats.KillstreakCounter++;
			RunDeathAnimation();
			EnemyManagerInst.ShowKillStreakStatus();
			if (Jumper && IsInvoking ("JumpZombie")) {
				CancelInvoke ("JumpZombie");
			}
		}
	}
	
	private void OnTriggerEnter2D(Collider2D coll2D) {
		HitByTag(coll2D);
	}
	
	/// <summary>
	/// Enter and Stay both route here, so a weapon that keeps overlapping deals damage on each
	/// physics step until Killed stops it.
	/// </summary>
	private void OnTriggerStay2D(Collider2D coll2D) {
		HitByTag(coll2D);
	}
	
	private void HitByTag(Collider2D coll2D) {
		
		if (!appearedOnScreen) {
			return;
		}
		
		if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG
		    || coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG
		    || coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG
		    || coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG
		    || coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG
		    || coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_BLAST_TAG)
		{
			if (Killed) {
				return;
			}
			// Every accepted tag is expected to carry a Bullet component.
			Bullet bullet = coll2D.gameObject.GetComponent<Bullet>();
			LaserBurned = coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG ? true : false;
			FlameBurned = coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG ? true : false;
			Chainsawed = coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG ? true : false;
			Exploded = coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG || coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_BLAST_TAG ? true : false;
			
			if (bullet.ShooterWeapon) {
				// A shot from a raging weapon has its damage replaced with RAGE_BULLET_DAMAGE,
				// written back into the bullet.
				bullet.Damage = bullet.ShooterWeapon.IsInRage ? Constants.InGameSettings.RAGE_BULLET_DAMAGE : bullet.Damage;
			}
			
			ProcessDamage(bullet.Damage);
			if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG) {
				bullet.BleedEnemy();
			}
		}
	}
	
}
