/*
 * Spawns bonus prefabs at one fixed point when SecondsCounter is a positive multiple of
 * BonusTimer. On each such tick it chooses a health prefab, a common one or one of two special
 * ones by which other periods the tick also divides. Run decides once per level whether special
 * bonuses appear and how often. Nothing spawns on boss levels or before the tutorial is done.
 */
using UnityEngine;

public class BonusObjectManager : BaseManager
{
    public float BonusTimer;

    private float lastBonusGenerateTime;
    private int lastSpecialBonusCreateNumber;

    private int specialBonusRandomer;
	private int specialBonusCreateNumber;
	private int specialBonusCounter;

    private bool tutorialIsOn = false;

	void Start ()
	{
        if(PlayerPrefs.GetInt(Constants.InGameSettings.TUTORIAL_DONE) == 0)
        {
            tutorialIsOn = true;
        }
	}

	public override void Run ()
	{
        IsActive = !Constants.InGameSettings.IsBossLevel;
        
        bool isArenaEnabled = Constants.InGameSettings.IsArenaModeEnabled;

		// Random.Range(0, 3) yields 0, 1 or 2, so outside arena mode special bonuses are enabled
		// for about a third of levels.
		specialBonusRandomer = isArenaEnabled ? 1 : Random.Range (0, 3);

		if(specialBonusRandomer == 1)
			specialBonusCreateNumber = Random.Range (Constants.InGameSettings.SPECIAL_BONUS_CREATE_TIME_RAND_1, Constants.InGameSettings.SPECIAL_BONUS_CREATE_TIME_RAND_2);
    }

	public override void Update ()
	{
        if (tutorialIsOn)
            return; // bonuses not on tutorial level

		base.Update ();

		if (!IsActive)
            return;
		
		// Comparing with lastBonusGenerateTime stops a second spawn for the same counter value
		// over several frames.
		if(SecondsCounter>0 && SecondsCounter%BonusTimer == 0 && lastBonusGenerateTime != SecondsCounter)
        {
			if(SecondsCounter%Constants.InGameSettings.CREATE_HEALTH_BONUS_TIME == 0)
			{
				if(Constants.InGameSettings.IsArenaModeEnabled && SecondsCounter%Constants.InGameSettings.SPECIAL_BONUS_IN_ARENA_CREATE_TIME == 0)
				{
                    // Random.Range(2, 4) picks prefab 2 or 3; the early return skips the health
                    // prefab, so the spawn time is recorded here first.
                    Instantiate(PrefabObjects[Random.Range(2,4)], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);
                    lastBonusGenerateTime = SecondsCounter;
                    return;
				}
				Instantiate (PrefabObjects[1], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);
			}else if(!Constants.InGameSettings.IsArenaModeEnabled) // NO SPECIAL BONUSES IN ARENA
			{
                // With BonusTimer 5 and specialBonusCreateNumber 4, non-health ticks 20, 40, 60
                // give a special prefab and other multiples of 5 give prefab 0.
                if (specialBonusRandomer == 1 && SecondsCounter % (BonusTimer * specialBonusCreateNumber) == 0 && SecondsCounter > 0 && lastBonusGenerateTime != SecondsCounter)
                {
                    Instantiate(PrefabObjects[Random.Range(2, 4)], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);
                    lastBonusGenerateTime = SecondsCounter;
                    return;
                }
                else
                {
                    Instantiate(PrefabObjects[0], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);
                }

                
			}else
            {
                Instantiate(PrefabObjects[0], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);
            }
			lastBonusGenerateTime = SecondsCounter;
		}
	}

	public override void Init (GameDirector gameDirector)
	{
		base.Init (gameDirector);
		Run ();
	}
}
