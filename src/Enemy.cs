using UnityEngine;

/// <summary>
/// Base enemy: walks from its spawn point to endPosition and is removed there, shrinks while
/// minimized, dies through its death animation and is counted as a kill.
/// </summary>
public class Enemy : Character {

	public float MoveSpeed;
	public float HitDamage;
	public bool OneSidedMovement;
	public int AlternateZombieIndex = -1;
	public bool ShouldMinimize = true;

	public float startPositionY;
	public float MinimizeNewPositionY;
	public float IpadScaleConst = 1f;
	public float IphoneScaleConst = 1f;

	[HideInInspector] public Vector2 endPosition;
	[HideInInspector] public EnemyManager EnemyManagerInst;
	[HideInInspector] public bool Killed;
	[HideInInspector] public bool MustDestroy;

	protected Vector2 startPosition;
	protected Vector3 startScale = Vector3.one;
	protected bool appearedOnScreen;

	protected bool LaserBurned;
	protected bool FlameBurned;
	protected bool Chainsawed;
	protected bool Exploded;

	protected override void Init() {
		startScale = transform.localScale;
		startPosition = new Vector2(transform.position.x, transform.position.y);
	}

	public override void Update() {
		base.Update();
		CheckAppearedOnScreen();
		if (!Killed) {
			Move(Vector2.zero);
		}
	}

	/// <summary>
	/// Marks the enemy once its x lies between the camera's left and right frustum planes.
	/// </summary>
	private void CheckAppearedOnScreen() {
		if (appearedOnScreen || !Camera.main) {
			return;
		}
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		float left = (-planes[0].normal * planes[0].distance).x;
		float right = (-planes[1].normal * planes[1].distance).x;
		appearedOnScreen = transform.position.x >= left && transform.position.x <= right;
	}

	public override void Move(Vector2 directionVector) {
		bool small = Minimized && ShouldMinimize;
		float minimizedScale = Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST;
		transform.localScale = small ? new Vector3(minimizedScale, minimizedScale, minimizedScale) : startScale;

		// Subtracts the speed, so a negative MoveSpeed moves right.
		transform.position = new Vector3(transform.position.x - MoveSpeed * Time.deltaTime, small ? MinimizeNewPositionY : startPositionY, transform.position.z);

		if ((endPosition.x > 0f && transform.position.x >= endPosition.x) || (endPosition.x < 0f && transform.position.x <= endPosition.x)) {
			RemoveCharacterFromScene();
		}
	}

	public void MinimizeEnemy(bool minimizeFlag) {
		Minimized = minimizeFlag;
	}

	/// <summary>
	/// The enemy manager destroys an enemy marked this way and drops it from its list.
	/// </summary>
	protected void RemoveCharacterFromScene() {
		MustDestroy = true;
	}

	protected override void ProcessDamage(float damage) {
		if (MustDestroy || Killed) {
			return;
		}
		GetHit(damage);
		if (Health <= 0f) {
			Killed = true;
			GlobalStats.LevelKillsCounter++;
			GlobalStats.KillstreakCounter++;
			RunDeathAnimation();
			EnemyManagerInst.ShowKillStreakStatus();
		}
	}

	/// <summary>
	/// A minimized enemy the hero steps on dies at once, counted like any other kill.
	/// </summary>
	public void StompDeath() {
		if (Killed) {
			return;
		}
		ProcessDamage(Health);
	}

	/// <summary>
	/// Stops the enemy and plays its death; the animation's last event calls DeathAnimationCallback.
	/// </summary>
	protected void RunDeathAnimation() {
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		if (body) {
			body.velocity = Vector2.zero;
			body.gravityScale = 0f;
		}
		Animator animator = GetComponentInChildren<Animator>();
		if (animator) {
			animator.SetTrigger("death");
		} else {
			DeathAnimationCallback();
		}
	}

	public void DeathAnimationCallback() {
		MustDestroy = true;
	}

	public void DestroyCharacter() {
		Destroy(gameObject);
	}
}
