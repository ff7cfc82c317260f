/*
 * Drives the player character: Init scales the character for the device, reads the saved default
 * weapon and face, and equips that weapon. Each frame it runs a ground linecast that gates jumping
 * and animation, and it shows the rage overlay. The head sprite is picked from rage, chainsaw,
 * kill-streak and weapon-number state, and every change goes through ChangeHeadSprite. Trigger
 * contacts feed ProcessDamage, which starts a repeating fade-out then fade-in; hitAnimationFlag
 * blocks further damage until the fade-in ends.
 */
using UnityEngine;

public class MainCharacter : Character {
	
	public string HeroName;
	public int SameEnemyIndex;
	public int AlternateEnemyIndex;
	
	private float startHealth;
	
	public GameObject[] WeaponsArray;
	
	public Sprite[] HeadsArray;
	public GameObject HeadSprite;
	public GameObject BodySprite;
	public GameObject RageObject;
	
	private Weapon.WeaponType currentWeaponType;
	private Weapon currentWeapon;
	private int defaultWeapon;
	private int currentFaceIndex;
	private int defaultFace;
	private GameObject weaponObject;
	
	public Transform GroundRayCastTransform_1;
	public Transform GroundRayCastTransform_2;
	
	private bool grounded;
	
	private bool hitAnimationFlag;
	private bool hitAnimationFadeUp;
	private bool hitAnimationFadeDown;
	public float hitAnimationFadeSpeed;
	private int hitAnimationFadeCounter;
	private int hitAnimationFadeCounterConst = 3;
		
	private Animator animator;
	
	private bool isInRage;
	private bool isInKillstreak;
	
	private bool gotChainsaw;
	
	private bool characterMinimized;
	private bool characterGotNewWeapon;
	
	private int currentWeaponNumber;
	
	/// <summary>
	/// Set in Init when the tutorial pref reads 0; ProcessDamage then ignores all damage.
	/// </summary>
	private bool Invincible;
	
	private EnemyManager enemyManagerInstance;
	
	/// <summary>
	/// Stays true until the first face pick that is neither rage nor chainsaw in GotNewWeapon or
	/// KillStreakDismiss, which then shows defaultFace without the per-weapon mapping.
	/// </summary>
	private bool firstInit = true;
	
	public EnemyManager EnemyManagerInstance {
		get {
			return enemyManagerInstance;
		} set {
			enemyManagerInstance = value;
		}
	}
	
	public float StartHealth {
		get {
			return startHealth;
		} set {
			startHealth = value;
		}
	}
	
	/// <summary>
	/// Entering rage shows head 1 unless a chainsaw is held, plays the AudioSource at the saved SFX
	/// volume and counts the use. Leaving rage shows head 2 with a chainsaw; otherwise it shows
	/// defaultFace, or 6 for weapon number 2, or 7 for weapon number 6. currentWeapon must be set,
	/// because the flag is passed on to it.
	/// </summary>
	public bool IsInRage {
		get {
			return isInRage;
		} set {
			isInRage = value;
			if (isInRage == true) {
				if (!gotChainsaw) {
					ChangeHeadSprite(1);
				}
				GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
				GetComponent<AudioSource>().Play();
				GlobalStats.RagesUsedCounter++;
			} else {
				if (gotChainsaw) {
					ChangeHeadSprite(2);
				} else {
					
					int faceIndex = defaultFace;
					switch (currentWeaponNumber) {
					case 2:
						faceIndex = 6;
						break;
					case 6:
						faceIndex = 7;
						break;
					}
					
					ChangeHeadSprite(faceIndex);
				}
			}
			currentWeapon.IsInRage = isInRage;
		}
	}
	
	public bool IsInKillstreak {
		get {
			return isInKillstreak;
		} set {
			isInKillstreak = value;
		}
	}
	
	public bool CharacterGotNewWeapon {
		get {
			return characterGotNewWeapon;
		} set {
			characterGotNewWeapon = value;
		}
	}
	
	public int CurrentWeaponNumber {
		get {
			return currentWeaponNumber;
		} set {
			currentWeaponNumber = value;
		}
	}
	
	
	void Start () {
		Init();
	}
	
	/// <summary>
	/// defaultFace is read before GotNewWeapon because that first call (firstInit) shows
	/// defaultFace. startHealth is taken from Health here and later caps health bonuses.
	/// </summary>
	protected override void Init() {
		maximizeScaleConst = DeviceOptions.IsIpad() ? Constants.InGameSettings.IPAD_MAXIMIZE_SCALE_CONST : Constants.InGameSettings.IPHONE_MAXIMIZE_SCALE_CONST;
		transform.localScale = new Vector3(maximizeScaleConst, maximizeScaleConst, maximizeScaleConst);
		
		defaultWeapon = GetDefaultWeapon();
		defaultFace = GetDefaultFace();
		
		// On this first call weaponObject is still null, so the index is not shifted and
		// GameDirector is not told.
		GotNewWeapon(defaultWeapon);
		hitAnimationFlag = false;
		animator = BodySprite.GetComponent<Animator>();
		startHealth = Health;

		if (PlayerPrefs.GetInt (Constants.InGameSettings.TUTORIAL_DONE) == 0) {
			Invincible = true;
		}
	}
	
	/// <summary>
	/// Re-reads the saved default weapon after a shop visit and swaps it in. The face is then
	/// recomputed from the new gotChainsaw that ChangeWeaponObject sets.
	/// </summary>
	public void ChangeDefaultWeaponAfterPauseShop() {
		defaultWeapon = GetDefaultWeapon();
		Destroy(weaponObject);
		
		if (gotChainsaw) {
			ChangeHeadSprite(2);
			HeadSprite.GetComponent<Animator>().enabled = true;
		} else {
			HeadSprite.GetComponent<Animator>().SetBool(Constants.AnimationStrings.BLOOD_ON_FACE_ANIM_TRIGGER, false);
			HeadSprite.GetComponent<Animator>().enabled =false;
		}
		
		CurrentWeaponNumber = defaultWeapon;
		ChangeWeaponObject(defaultWeapon);
		if (isInRage) {
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else  {
				ChangeHeadSprite(1);
			}
		} else {
			
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else {
				
				int faceIndex = defaultFace;
				switch (currentWeaponNumber) {
				case 2:
					faceIndex = 6;
					break;
				case 6:
					faceIndex = 7;
					break;
				}
				ChangeHeadSprite(faceIndex);
			}
		}
	}
	
	public void RunFaceBloodAnimation(bool flag) {
		HeadSprite.GetComponent<Animator>().SetBool(Constants.AnimationStrings.BLOOD_ON_FACE_ANIM_TRIGGER, flag);
	}
	
	/// <summary>
	/// Index 4 is handled apart: it is applied only when no kill streak is showing and leaves
	/// currentFaceIndex and the head animator alone. Other indexes above 8 fall back to defaultFace
	/// (9 shows defaultFace). Only index 2 enables the head animator; every other index clears the
	/// blood flag and disables it.
	/// </summary>
	private void ChangeHeadSprite(int index) {
		if (index == 4) {
			if (!IsInKillstreak) {
				HeadSprite.GetComponent<SpriteRenderer>().sprite = HeadsArray[index];
				IsInKillstreak = true;
			}
			return;
		}
		currentFaceIndex = index > 8 ? defaultFace : index;
		HeadSprite.GetComponent<SpriteRenderer>().sprite = HeadsArray[currentFaceIndex];
		
		if (index == 2) {
			HeadSprite.GetComponent<Animator>().enabled = true;
		} else {
			HeadSprite.GetComponent<Animator>().SetBool(Constants.AnimationStrings.BLOOD_ON_FACE_ANIM_TRIGGER, false);
			HeadSprite.GetComponent<Animator>().enabled =false;
		}
	}
	
	private void GroundCheck() {
		RaycastHit2D groundRay = Physics2D.Linecast(new Vector2(GroundRayCastTransform_1.position.x, GroundRayCastTransform_1.position.y),
		                                            new Vector2(GroundRayCastTransform_2.position.x, GroundRayCastTransform_2.position.y));
		
		// Counts as grounded only when the first collider on the line is a non-trigger collider
		// tagged as ground; Jump reads this value.
		grounded = groundRay.collider && !groundRay.collider.isTrigger && groundRay.collider.tag == Constants.ObjectTags.GROUND_TAG;
		animator.SetBool(Constants.AnimationStrings.CHARACTER_GROUNDED_TRIGGER, grounded);
		
	}
	
	public override void Update () {
		
		base.Update();
		GroundCheck();
		UpdateRageSprite();
		
	}
	
	private void UpdateRageSprite() {
		RageObject.SetActive(isInRage);
	}
	
	/// <summary>
	/// Runs on a repeating invoke every fixedDeltaTime and lowers the alpha of each child sprite by
	/// fixedDeltaTime × hitAnimationFadeSpeed. With a speed of 5 and a step of 0.02, alpha falls by
	/// 0.1 per call, so it reaches 0 from 1 in 10 calls.
	/// </summary>
	private void ProcessFadeout() {
		bool completedFading = true;
		foreach (SpriteRenderer renderer in gameObject.GetComponentsInChildren<SpriteRenderer>()) {
			Color currentColor = renderer.GetComponent<SpriteRenderer>().color;
			currentColor = new Color (currentColor.r, currentColor.g, currentColor.b, currentColor.a - Time.fixedDeltaTime * hitAnimationFadeSpeed);
			renderer.GetComponent<SpriteRenderer>().color = currentColor;
			if (currentColor.a > 0) {
				completedFading = false;
			}
		}
		if (completedFading) {
			// Both invokes are cancelled before the fade-in starts so it never runs twice at once.
			CancelInvoke("ProcessFadeout");
			CancelInvoke("ProcessFadein");
			InvokeRepeating("ProcessFadein", Time.fixedDeltaTime, Time.fixedDeltaTime);
			
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else {
				
				int faceIndex = defaultFace;
				switch (currentWeaponNumber) {
				case 2:
					faceIndex = 6;
					break;
				case 6:
					faceIndex = 7;
					break;
				}
				
				ChangeHeadSprite(faceIndex);
			}
		}
	}
	
	/// <summary>
	/// Raises the alpha until every child sprite is at 1 or more, then stops and clears
	/// hitAnimationFlag, which lets ProcessDamage take hits again.
	/// </summary>
	private void ProcessFadein() {
		bool completedFading = true;
		foreach (SpriteRenderer renderer in gameObject.GetComponentsInChildren<SpriteRenderer>()) {
			Color currentColor = renderer.GetComponent<SpriteRenderer>().color;
			currentColor = new Color (currentColor.r, currentColor.g, currentColor.b, currentColor.a + Time.deltaTime * hitAnimationFadeSpeed);
			renderer.GetComponent<SpriteRenderer>().color = currentColor;
			if (currentColor.a < 1) {
				completedFading = false;
			}
		}
		if (completedFading) {
			CancelInvoke("ProcessFadein");
			HitAnimationDone();
		}
	}
	
	public override void Move(Vector2 directionVector) {
		
		// The run animation speed is fed only in boss or arena mode, and only while grounded.
		if (Constants.InGameSettings.IsBossLevel || Constants.InGameSettings.IsArenaModeEnabled) {
			if (grounded) {
				float currentSpeed = Mathf.Abs(directionVector.normalized.x);
				animator.SetFloat(Constants.AnimationStrings.CHARACTER_RUN_ANIM_TRIGGER, currentSpeed);
			}
		}
		
		// Input is added to the current velocity, scaled by timeScale, then clamped to
		// ±MaxMoveSpeed with y kept.
		GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity 
			+ new Vector2(directionVector.x * Time.timeScale, 0);
			
		if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > MaxMoveSpeed) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x > 0 ? MaxMoveSpeed : -MaxMoveSpeed, GetComponent<Rigidbody2D>().velocity.y);
		}
		
		// The int cast truncates, so any input with |x| below 1 (for example 0.7) zeroes
		// horizontal speed at once.
		if ((int)directionVector.x == 0) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
		}
		
	}
	
	public override void Shoot(Vector2 directionVector, bool shootFlag) {
		if (currentWeapon) {
			currentWeapon.AimAndShoot(directionVector, shootFlag);
		}
	}
	
	/// <summary>
	/// The force is applied only on a press while the last GroundCheck found ground.
	/// </summary>
	public void Jump(bool jumpButtonDown) {
		if (jumpButtonDown) {
			if (grounded) {
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0, JumpVelocity));
			}
		}
	}
	
	private int GetDefaultWeapon() {
		return PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF, 0);
	}
	
	private int GetDefaultFace() {
		return PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_FACE_PREF, 0);
	}

	
	public void GotBonus(int index) {
		switch(index) {
		case (int)BonusObject.BonusType.HealthBonus:
			Health += Constants.InGameSettings.BONUS_HEALTH_VALUE;
			// Health is capped at startHealth; if startHealth is 100 and the bonus would lift
			// health to 110, it is set to 100.
			Health = Health > startHealth ? startHealth : Health;
			GlobalStats.HealsUsedCounter++;
			break;
		case (int)BonusObject.BonusType.MinimizeEnemiesBonus:
			enemyManagerInstance.MinimizeEnemies();
			break;
		case (int)BonusObject.BonusType.MinimizeCharacterBonus:
			// The scale is restored after CHARACTER_MINIMIZE_TOTAL_TIME seconds by
			// MaximizeCharacterInTime, which also tells the weapon.
			Minimized = true;
			transform.localScale = new Vector3(Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, 1f);
			Invoke ("MaximizeCharacterInTime", Constants.InGameSettings.CHARACTER_MINIMIZE_TOTAL_TIME);
			currentWeapon.Minimize(true);
			break;
		}
	}
	
	private void MaximizeCharacterInTime() {
		Minimized = false;
		transform.localScale = new Vector3(maximizeScaleConst, maximizeScaleConst, maximizeScaleConst);
		currentWeapon.Minimize(false);
	}
	
	/// <summary>
	/// Replacing an existing weapon shifts the index: 0 becomes 1 and n becomes n + 1 (3 becomes
	/// 4). The shifted value is reported, stored, instantiated and used for the face mapping.
	/// </summary>
	public void GotNewWeapon(int index) {
		if (weaponObject) {
			currentWeapon = null;
			Destroy(weaponObject);
			index = index == 0 ? 1 : index + 1;
			GameDirector.GotNewWeapon(index);
		}
		CurrentWeaponNumber = index;
		ChangeWeaponObject(index);
		// gotChainsaw was just recomputed by ChangeWeaponObject for the new index.
		if (gotChainsaw) {
			ChangeHeadSprite(2);
		}
		if (isInRage) {
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else  {
				ChangeHeadSprite(1);
			}
		} else {
						
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else if (firstInit) {
				firstInit = false;
				ChangeHeadSprite(defaultFace);
			} else {
				int faceIndex = defaultFace;
				switch (index) {
				case 2:
					faceIndex = 6;
					break;
				case 6:
					faceIndex = 7;
					break;
				}
				ChangeHeadSprite(faceIndex);
			}
		}
		
		// Counts every call, including the first one from Init.
		GlobalStats.WeaponsCollectedCounter++;
	}
	
	/// <summary>
	/// Spawns the weapon prefab as a child at its WeaponStartPosition and copies the rage state
	/// into it. It sets gotChainsaw, so callers check that flag only after this call. When the
	/// character is minimized, the new weapon is also told to minimize.
	/// </summary>
	private void ChangeWeaponObject(int index) {
		weaponObject = Instantiate (WeaponsArray[index], transform.position, Quaternion.identity) as GameObject;
		currentWeapon = weaponObject.GetComponent<Weapon>();
		currentWeapon.characterObject = gameObject;
		weaponObject.transform.SetParent(gameObject.transform);
		weaponObject.transform.localPosition = currentWeapon.WeaponStartPosition;
		currentWeapon.IsInRage = isInRage;
		gotChainsaw = index == Constants.InGameSettings.CHAINSAW_WEAPON_INDEX ? true : false;
		if (Minimized && weaponObject) {
			weaponObject.transform.localScale = new Vector3(maximizeScaleConst, maximizeScaleConst, maximizeScaleConst);
			currentWeapon.Minimize(true);
		}
	}
	
	public void SetDefaultWeaponToCharacter() {
		if (weaponObject) {
			currentWeapon = null;
			Destroy(weaponObject);
		}
		CurrentWeaponNumber = defaultWeapon;
		ChangeWeaponObject(defaultWeapon);
		if (isInRage) {
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else  {
				ChangeHeadSprite(1);
			}
		} else {
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else {
				// The saved default face already holds the head index that the shop mapped it to.
				ChangeHeadSprite(defaultFace);
			}
		}
	}

	/// <summary>
	/// Shows head 4 for three seconds; KillStreakDismiss then clears the streak flag and restores
	/// the face for the current state.
	/// </summary>
	public void ShowKillStreakMeme() {
		ChangeHeadSprite(4);
		Invoke ("KillStreakDismiss", 3f);
	}
	
	private void KillStreakDismiss() {
		IsInKillstreak = false;
		if (isInRage) {
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else  {
				ChangeHeadSprite(1);
			}
		} else {
			if (gotChainsaw) {
				ChangeHeadSprite(2);
			} else if (firstInit) {
				firstInit = false;
				ChangeHeadSprite(defaultFace);
			} else {
				int faceIndex = defaultFace;
				switch (currentWeaponNumber) {
				case 2:
					faceIndex = 6;
					break;
				case 6:
					faceIndex = 7;
					break;
				}
				ChangeHeadSprite(faceIndex);
			}
		}
	}
	
	/// <summary>
	/// While the hit fade runs, hitAnimationFlag makes further damage be ignored. At zero or less
	/// health the game ends and no hit animation plays.
	/// </summary>
	protected override void ProcessDamage(float damage) {
		if (Invincible) {return;}
		if (!hitAnimationFlag) {
			GetHit(damage);
			if (Health <= 0f) {
				GameDirector.GameOver(true);
			} else {
				RunGetHitAnimation();
			}
			GlobalStats.KillstreakCounter = 0;
		}
	}
	
	private void RunGetHitAnimation() {
		GlobalStats.KillstreakCounter = 0;
		hitAnimationFlag = true;
		if (!gotChainsaw) {
			HeadSprite.GetComponent<SpriteRenderer>().sprite = HeadsArray[3];
		}
		// Starts the fade-out, which hands over to ProcessFadein when done.
		InvokeRepeating("ProcessFadeout", Time.fixedDeltaTime, Time.fixedDeltaTime);
	}
	
	private void HitAnimationDone() {
		hitAnimationFlag = false;
	}
	
	/// <summary>
	/// This runs on every physics step while overlapping, so hitAnimationFlag is what spaces out
	/// repeated contact damage. In rage or when minimized, touching minimized enemies stomps them
	/// and nothing hurts the player. Otherwise killed enemies are ignored, minimized ones are
	/// stomped, and the rest deal HitDamage.
	/// </summary>
	void OnTriggerStay2D (Collider2D coll2D) {
		if (coll2D.gameObject.tag == Constants.ObjectTags.ENEMY_TAG) {
			Enemy enemy = coll2D.gameObject.GetComponent<Enemy>();
			if (isInRage || Minimized) {				
				if (enemy.Minimized) {
					enemy.StompDeath();
				}
				return;
			}
			if (enemy.Killed) {
				return;
			}
			if (enemy.Minimized) {
				enemy.StompDeath();
			}
			else {
				ProcessDamage(enemy.HitDamage);
			}			
		}
		else if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG) {
			// Only bullets on the "zombiebullet" layer hurt the player, and none do during rage.
			if (coll2D.gameObject.layer == LayerMask.NameToLayer("zombiebullet")) {
				if (isInRage) {
					return;
				}
				Bullet bullet = coll2D.GetComponent<Bullet>();
				ProcessDamage(bullet.Damage);
			}
		}
	}
	
}
