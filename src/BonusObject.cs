/*
 * Runs a drifting pickup that cycles sprite frames and moves left each frame. Once its x has
 * entered the camera's horizontal range, touching it gives the frame index then on display to the
 * main character as a new weapon, either directly or through the character that fired the
 * projectile. The camera planes live in static fields, so the first instance to run Init computes
 * them for every bonus.
 */
using UnityEngine;

public class BonusObject : MonoBehaviour
{
	/// <summary>
	/// Shared by all instances; the planes come from Camera.main at the first Init and are not
	/// recomputed if the camera moves later.
	/// </summary>
	protected static bool camPlanesCalculated = false;
	protected static Plane[] camPlanes;
	protected bool appearedOnScreen;

	public Sprite[] BonusFramesArray;
	
	private int currentBonusFrameCounter;
	private float bonusChangeFrameTimeCounter;

	public BonusType currentBonusType;	

	private void Start ()
	{
		Init ();
    }
	
	protected virtual void Init ()
	{
		// Random.Range on ints excludes the upper bound, so with 10 sprites the start index is 0
		// to 5, and because ChangeBonusFrameInTime wraps after index 6 the last three sprites are
		// never shown.
		currentBonusFrameCounter = Random.Range (0, BonusFramesArray.Length-4);
		GetComponent<SpriteRenderer>().sprite = BonusFramesArray[currentBonusFrameCounter];

		if (!camPlanesCalculated)
        {
    	    camPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
	        camPlanesCalculated = true;
        }
	}
	
	private void Update () 
	{
        if(Time.deltaTime == 0)
        {
            // game is paused
            return;
        }

        bonusChangeFrameTimeCounter += Time.deltaTime;
        // The counter is reset only inside ChangeBonusFrameInTime, so each frame step comes just
        // after BONUS_CHANGE_FRAME_TIME seconds have built up.
        if (bonusChangeFrameTimeCounter > Constants.InGameSettings.BONUS_CHANGE_FRAME_TIME)
        {
        	currentBonusFrameCounter++;
        	ChangeBonusFrameInTime();
        }

		MoveBonus ();

		if (camPlanes != null)
		{			
	        // Planes 0 and 1 from CalculateFrustumPlanes are the left and right planes; the
	        // negated normal times the distance is each plane's point nearest the world origin,
	        // and only its x is used as a bound.
	        Vector3 leftTopCornerOfScreen = -camPlanes[0].normal * camPlanes[0].distance;
	        Vector3 rightBottomCornerOfScreen = -camPlanes[1].normal * camPlanes[1].distance;

	        if ((transform.position.x >= leftTopCornerOfScreen.x) && (transform.position.x <= rightBottomCornerOfScreen.x))
	            appearedOnScreen = true;
		}
	}

	private void ChangeBonusFrameInTime ()
	{
		if (currentBonusFrameCounter > BonusFramesArray.Length-4)
			currentBonusFrameCounter = 0;

		GetComponent<SpriteRenderer>().sprite = BonusFramesArray[currentBonusFrameCounter];
		bonusChangeFrameTimeCounter = 0;
	}

	private void OnTriggerStay2D (Collider2D coll2D)
	{
		// Until the bonus first enters that x range it ignores contacts, so it cannot be taken
		// while still off screen.
		if (!appearedOnScreen)
            return;

        if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG || coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG || coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG || coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG || coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG)
        {
            Bullet bulletObject = coll2D.gameObject.GetComponent<Bullet>();
            // The weapon handed over is the displayed frame index, so sprite order must match the
            // character's weapon numbering.
            bulletObject.ShooterWeapon.characterObject.GetComponent<MainCharacter>().GotNewWeapon(currentBonusFrameCounter);
			DestroyBonus();
        }

        if (coll2D.tag == Constants.ObjectTags.CHARACTER_TAG)
        {
            coll2D.GetComponent<MainCharacter>().GotNewWeapon(currentBonusFrameCounter);
			DestroyBonus();
        }
    }

    protected virtual void MoveBonus ()
    {
		transform.position = new Vector3 (transform.position.x - (Constants.InGameSettings.BONUS_MOVE_SPEED*Time.deltaTime), transform.position.y, transform.position.z);

        if (transform.position.x < -Constants.InGameSettings.ARENA_ENEMIES_RANDOMER_STEP)
        	DestroyBonus ();
    }

    protected virtual void DestroyBonus ()
    {
    	Destroy (this.gameObject);
    }

	public enum BonusType
    {
        ShotgunWeaponBonus,
        RocketLauncherWeaponBonus,
        AkmWeaponBonus,
        ChainsawWeaponBonus,
        FlameThrowerWeaponBonus,
        LaserWeaponBonus,
        HealthBonus,
        MinimizeEnemiesBonus,
        MinimizeCharacterBonus
    }
}
