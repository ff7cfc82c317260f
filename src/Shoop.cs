/*
 * Controls a flying enemy that crosses toward the mirror of its spawn x until it passes a random
 * shoot x. There it stops moving, fires on a repeating invoke and swings back and forth about z.
 * Init picks the shoot point, may play a sound, and turns the sprite to face its travel direction.
 */
using UnityEngine;

public class Shoop : FlyingRage {
	
	private Vector2 shootPosition;

	private bool readyToShoot;

	private bool rotateAround;
	private bool rotateLeft;
	private bool rotateRight;

	private float rotateAngleTotalCounter; 
	
	private float shootRandomDeltaX = 5f;	
	private float rotateAngleTotalCounterConst = 45f;	
	private float rotateSpeed = 7f;

	// Use this for initialization
	void Start () {
		Init();
	}
	
	protected override void Init() {
		
		startScale = transform.localScale;
		startPosition = new Vector2(transform.position.x, transform.position.y);
		// The end point mirrors the spawn x at the same height: a spawn at x = 8 ends at x = -8.
		endPosition = new Vector2(-startPosition.x, startPosition.y);
		
		float randomDeltaAbsY = 0.5f;
		startPositionY = Random.Range(startPositionY + randomDeltaAbsY, startPositionY - randomDeltaAbsY);
		
		// The shoot x lies within ±shootRandomDeltaX (±5) of the centre.
		shootPosition = new Vector2(Random.Range(-shootRandomDeltaX, shootRandomDeltaX), startPositionY);
		readyToShoot = false;
		
		// Integer Random.Range excludes the upper bound, so this gives 0, 1 or 2 and plays the
		// sound one time in three.
		int playSoundRandom = Random.Range(0, 3);
		if (playSoundRandom == 1) {
			PlayShootSfx();
		}
		
		// Spawns right of centre get a 180° turn about Y so they face left.
		transform.localRotation = Quaternion.Euler(new Vector3(0, transform.position.x > 0f ? 180f : 0f, 0));
		
	}
	
	public override void Update () {
		base.Update();
		RotateEnemy();
	}
	
	protected override void ProcessShoot() {
		float rotateAngleConst = 90f;
		
		GameObject bulletObject = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
		// The shot goes along the z angle plus 90°, negated. At z = 0 the angle is 90°, cos 0 and
		// sin 1, so the direction is (0, -1), straight down. At z = 45 it is 135°, giving about
		// (0.71, -0.71).
		float cos = Mathf.Cos((transform.rotation.eulerAngles.z + rotateAngleConst) * Mathf.Deg2Rad);
		float sin = Mathf.Sin((transform.rotation.eulerAngles.z + rotateAngleConst) * Mathf.Deg2Rad);
		bulletObject.GetComponent<ShoopLaser>().CurrentShootDirection = new Vector2(-cos, -sin);
		
		// The laser ignores this enemy's own collider and the bonus and enemy layers.
		Physics2D.IgnoreCollision(GetComponent<Collider2D>(), bulletObject.GetComponent<Collider2D>(), true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("bonus"), bulletObject.layer, true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("enemy"), bulletObject.layer, true);
		
	}
	
	private void RotateEnemy() {
		
		// Sweeps at rotateSpeed degrees per second. rotateAngleTotalCounter tracks the degrees
		// turned in the current direction and is reset at each reversal.
		if (rotateAround) {
			if (rotateRight) {
				transform.Rotate(new Vector3(0f, 0f, -1f), Time.deltaTime * rotateSpeed);
				rotateAngleTotalCounter += Time.deltaTime * rotateSpeed;
				// Euler z wraps into [0, 360), so a right sweep ends at or below 315, and not on the
				// near side of 0, after turning at least 45 degrees.
				if (transform.rotation.eulerAngles.z > 180f && transform.rotation.eulerAngles.z <= 360f - rotateAngleTotalCounterConst && rotateAngleTotalCounter >= rotateAngleTotalCounterConst) {
					rotateRight = false;
					rotateLeft = true;
					rotateAngleTotalCounter = 0f;
				}
			}
			else if (rotateLeft) {
				transform.Rotate(new Vector3(0f, 0f, 1f), Time.deltaTime * rotateSpeed);
				rotateAngleTotalCounter += Time.deltaTime * rotateSpeed;
				// A left sweep ends at or above 45 degrees, and not on the near side of 360, after
				// turning at least 45 degrees, which keeps the swing near straight down.
				if (transform.rotation.eulerAngles.z < 180f && transform.rotation.eulerAngles.z >= rotateAngleTotalCounterConst && rotateAngleTotalCounter >= rotateAngleTotalCounterConst) {
					rotateRight = true;
					rotateLeft = false;
					rotateAngleTotalCounter = 0f;
				}
			}
		}
	}
	
	private void PlayShootSfx() {
		// The first child must carry the AudioSource; its clip plays at the saved SFX volume.
		Transform shootSfxObject = transform.GetChild(0);
		if (shootSfxObject && shootSfxObject.GetComponent<AudioSource>()) {
			AudioClip shootSfx = shootSfxObject.GetComponent<AudioSource>().clip;
			shootSfxObject.GetComponent<AudioSource>().PlayOneShot(shootSfx, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
		}
	}
	
	public override void Move(Vector2 directionVector) {
		
		// The trigger test depends on the travel direction: rightward crossings fire once x
		// reaches the shoot x, and leftward ones once x falls to it.
		if (endPosition.x > 0f) {
			if (!readyToShoot) {
				if (transform.position.x >= shootPosition.x) {
					readyToShoot = true;
					InvokeRepeating("ProcessShoot", shootInterval, shootInterval);
					rotateAround = true;
					// A shoot point right of centre starts the sweep turning right, and one left
					// of it starts turning left.
					if (shootPosition.x > 0f) {
						rotateRight = true;
						rotateLeft = false;
					} else {
						rotateRight = false;
						rotateLeft = true;
					}
					
				}
			}
		} else if (endPosition.x < 0f) {
			if (!readyToShoot) {
				if (transform.position.x <= shootPosition.x) {
					readyToShoot = true;
					InvokeRepeating("ProcessShoot", shootInterval, shootInterval);
					rotateAround = true;
					if (shootPosition.x > 0f) {
						rotateRight = true;
						rotateLeft = false;
					} else {
						rotateRight = false;
						rotateLeft = true;
					}
				}
			}
		}
		
		// Nothing here clears readyToShoot after Init, so once firing starts, base movement stops.
		if (!readyToShoot) {
			base.Move(directionVector);
		}

	}
	
}
