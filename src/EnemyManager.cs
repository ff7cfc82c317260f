/*
 * Spawns enemies on a countdown and keeps every live one in a list. Each frame it destroys at most
 * one enemy that has flagged itself, and it declares the level won once spawning is done and the
 * list is empty. In arena mode two repeating timers shorten the spawn interval and widen the range
 * of prefabs. Other modes pick from EnemiesRandomerArray until TotalEnemyCount have spawned. A
 * minimize power-up shrinks current enemies and flags new ones until a delayed call restores them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class EnemyManager : BaseManager
{
	public bool IsBossLevel;
    [HideInInspector] public CharacterManager characterManager;

    public float TotalLevelTime;
    public int[] EnemiesRandomerArray;
    public float TotalEnemyCount;
    private float enemiesCreateTimerCounter;
    private float enemiesCreateTimerLimit;

    private int totalEnemiesCounter;
    private bool enemiesAreCreating;

    private int maxEnemyRandomIndex;

    private bool minimizeNextEnemy;  // switch this flag on Zzzpop power up bonus
    private bool minimizeAllEnemiesFlag;

    private List<Enemy> enemiesList;

    private void Start ()
    {  
    }

	public override void Update ()
	{
        // Nothing runs until the tutorial flag lets enemies move, and pausing is read from the
        // director's flag, not from the time scale.
        if (!Constants.InGameSettings.TUTORIAL_ENEMIES_RUN)
            return;
        if (!gameDirector.GamePaused)
        {
            base.Update();
            EnemyGenerateLoop();
            UpdateEnemiesList();
        }
    }

    private void UpdateEnemiesList()
    {
        foreach (Enemy item in enemiesList)
        {
            if (item.MustDestroy)
            {
                item.DestroyCharacter();
                // The break right after removal ends the foreach, since continuing over a changed
                // list would throw; other flagged enemies wait for later frames.
                enemiesList.Remove(item);
                if (IsDone && enemiesList.Count == 0)
                    gameDirector.GameWon(true);

                break;
            }
        }
    }

    private void EnemyGenerateLoop ()
    {
        if (!IsActive || IsBossLevel) 
            return;
        enemiesCreateTimerCounter += Time.deltaTime;

        if (enemiesCreateTimerCounter >= enemiesCreateTimerLimit)
        {
            enemiesCreateTimerCounter = 0;
            GenerateEnemy ();
        }
    }

    private void SpeedUpEnemieGeneratorInTime ()
    {
        // The interval drops by ENEMY_SPEED_UP_STEP per call and is set to the floor once below
        // it; with 1.0, step 0.2 and floor 0.5 it goes 0.8, 0.6, 0.4, then 0.5.
        enemiesCreateTimerLimit = enemiesCreateTimerLimit < Constants.InGameSettings.ENEMY_SPEED_UP_STEP_LIMIT ? Constants.InGameSettings.ENEMY_SPEED_UP_STEP_LIMIT : enemiesCreateTimerLimit - Constants.InGameSettings.ENEMY_SPEED_UP_STEP;
    }


    private void SpeedUpEnemiesMaxRandomerInTime ()
    {
        // Raises the exclusive upper bound of arena picks by one per call until it equals
        // ARENA_ENEMIES_MAX_INDEX.
        maxEnemyRandomIndex = maxEnemyRandomIndex == Constants.InGameSettings.ARENA_ENEMIES_MAX_INDEX ? maxEnemyRandomIndex : maxEnemyRandomIndex+1;
    }

	public override void Init (GameDirector gameDirector)
	{
        base.Init(gameDirector);
        maxEnemyRandomIndex = 2;

        totalEnemiesCounter = 0;
        enemiesCreateTimerCounter = 0;
        // Spawn interval in seconds; for example TotalLevelTime 120, ENEMY_GENERATE_TIME 2 and
        // TotalEnemyCount 30 give 2.
        enemiesCreateTimerLimit = TotalLevelTime / Constants.InGameSettings.ENEMY_GENERATE_TIME / TotalEnemyCount;

        enemiesList = new List<Enemy>();

        IsActive = !Constants.InGameSettings.IsBossLevel;
        if (Constants.InGameSettings.IsArenaModeEnabled)
        {
            InvokeRepeating("SpeedUpEnemieGeneratorInTime", Constants.InGameSettings.ENEMIES_SPEED_UP_TIME, Constants.InGameSettings.ENEMIES_SPEED_UP_TIME);
            InvokeRepeating("SpeedUpEnemiesMaxRandomerInTime", Constants.InGameSettings.ENEMIES_SPEED_UP_TIME, Constants.InGameSettings.ARENA_ENEMIES_RANDOMER_STEP);
        }
    }

    public override void Run()
    {
        base.Run();
    }

    public override void End()
    {
        base.End();
    }

    private void GenerateEnemy ()
    {
        if(Constants.InGameSettings.MORE_ENEMIES_ON_TUTORIAL)
        {
            enemiesCreateTimerLimit = Constants.InGameSettings.ENEMY_SPEED_UP_STEP_LIMIT;
            TotalEnemyCount = 20;
        }

        int enemyChoiceCount = !Constants.InGameSettings.IsArenaModeEnabled ? EnemiesRandomerArray.Length : maxEnemyRandomIndex;

        // In arena mode the pick runs from 0 to maxEnemyRandomIndex minus one, so at the start
        // only prefabs 0 and 1 can appear.
        int characterIndexToGenerate = !Constants.InGameSettings.IsArenaModeEnabled ? EnemiesRandomerArray[Random.Range(0,enemyChoiceCount)] : Random.Range(0, maxEnemyRandomIndex);

		float spawnPointX = Random.Range (0, 2) == 0 ? -Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA : Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA;

        // In arena mode index 3 is turned into 2, so prefab 3 never spawns there.
        characterIndexToGenerate = Constants.InGameSettings.IsArenaModeEnabled ? (characterIndexToGenerate == 3 ? characterIndexToGenerate-1 : characterIndexToGenerate) : characterIndexToGenerate;
		
		GameObject go = Instantiate (PrefabObjects[characterIndexToGenerate], new Vector3 (spawnPointX, 0, 0), Quaternion.identity) as GameObject;
        Enemy enemyComponent = go.GetComponent<Enemy>();

        // One-sided enemies always start at the positive edge, whichever side was rolled.
        spawnPointX = enemyComponent.OneSidedMovement ? Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA : spawnPointX;

        go.transform.position = new Vector3(spawnPointX, 0, 0);

		enemyComponent.GameDirector = gameDirector;
        enemyComponent.endPosition = new Vector2 (-spawnPointX, go.transform.position.y);
        // The enemy heads for the mirrored edge; starting at the negative edge makes the end x
        // positive, so the prefab's speed is negated.
        enemyComponent.MoveSpeed = enemyComponent.endPosition.x > 0 ? enemyComponent.MoveSpeed * -1 : enemyComponent.MoveSpeed;

        enemyComponent.Minimized = minimizeNextEnemy;
        enemyComponent.EnemyManagerInst = this;
		enemiesList.Add(enemyComponent);

		totalEnemiesCounter ++;

		if (!Constants.InGameSettings.IsArenaModeEnabled && totalEnemiesCounter == TotalEnemyCount) 
		{
            // Outside tutorial mode, a player who has not finished the tutorial only stops
            // spawning here; in every other case End is called.
            if (!Constants.InGameSettings.TUTORIAL_MODE)
            {
                if (PlayerPrefs.GetInt(Constants.InGameSettings.TUTORIAL_DONE, 0) == 0)
                {
                    IsActive = false;
                }
                else
                {
                    End();
                }
            }
            else
            {
                End();
            }
		}

        // An enemy spawned during a minimize power-up is shrunk at once as well as flagged.
        if (minimizeNextEnemy)
            enemyComponent.MinimizeEnemy(true);
	}

    private int GetEnemyRandomerIndex(GameObject currentEnemyObject, int currentEnemyIndex)
    {
        // Returns the given index unless the enemy has an alternate other than -1; then half the
        // time it returns that alternate, except when it equals the character's SameEnemyIndex.
        if (currentEnemyObject.GetComponent<Enemy>().AlternateZombieIndex == -1)
        {
            return currentEnemyIndex;
        }

        int alternateZombieFlag = Random.Range(0, 2);
        int returnValue = -1;

        if (alternateZombieFlag == 0)
        {
            if (currentEnemyObject.GetComponent<Enemy>().AlternateZombieIndex == characterManager.CurrentCharacter.SameEnemyIndex)
            {
                returnValue = currentEnemyIndex;
            }
            else
            {
                returnValue = currentEnemyObject.GetComponent<Enemy>().AlternateZombieIndex;
            }
        }
        else
        {
            returnValue = currentEnemyIndex;
        }

        return returnValue;
    }

    public void MinimizeEnemies()
    {
        MinimizeEnemiesArray(true);

        // The delayed call runs MinimizeEnemiesArray(false), which also clears minimizeNextEnemy.
        Invoke("MaximizeEnemiesAfterTime", Constants.InGameSettings.CHARACTER_MINIMIZE_TOTAL_TIME);
    }

    private void MaximizeEnemiesAfterTime ()
    {
        MinimizeEnemiesArray(false);
    }

    private void MinimizeEnemiesArray(bool minimizeFlag)
    {
        minimizeNextEnemy = minimizeFlag;

        foreach (Enemy item in enemiesList)
        {
            item.MinimizeEnemy(minimizeFlag);
        }
    }

    public void ShowKillStreakStatus()
    {
        gameDirector.ShowKillStreakStatus();
    }

    public int GetTotalEnemiesCounter ()
    {
        return totalEnemiesCounter;
    }

}
