/*
 * Instantiates the hero prefab chosen in the menu and forwards input, rage, weapon and kill-streak
 * calls to its MainCharacter. Init must run before any other member, since each of them reads the
 * character that Init creates.
 */
using UnityEngine;

public class CharacterManager : BaseManager
{
    MainCharacter CurrentPlayableCharacter;

    private void Start()
    {
    }

    private void Update()
    {

    }

    public override void Init (GameDirector gameDirector)
    {
        // The stored index, defaulting to 0, selects the prefab directly and must lie within
        // PrefabObjects.
        int currentHeroIndex = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);



        GameObject go = Instantiate(PrefabObjects[currentHeroIndex], Vector2.zero, Quaternion.identity) as GameObject;
        CurrentPlayableCharacter = go.GetComponent<MainCharacter>();
        CurrentPlayableCharacter.GameDirector = gameDirector;
    }    

    /// <summary>
    /// GameDirector calls this after all managers are initialised, so the character can reach the
    /// enemy manager.
    /// </summary>
    public void SetEnemieManager (EnemyManager enemyManager)
    {
        CurrentPlayableCharacter.EnemyManagerInstance = enemyManager;
    }

    public void MainCharacterShoot (Vector2 shootDirection, bool shootFlag)
    {
        CurrentPlayableCharacter.Shoot(shootDirection, shootFlag);
    }

    public void MainCharacterMove (Vector2 moveDirection)
    {
        CurrentPlayableCharacter.Move(moveDirection);
    }

    public void JumpCharacter (bool jumpDownButton)
    {
        CurrentPlayableCharacter.Jump(jumpDownButton);
    }

    public void EnableCharacterRage (bool rageEnablerFlag)
    {
        // Only sets the flag; how rage changes behaviour is left to MainCharacter.
        CurrentPlayableCharacter.IsInRage = rageEnablerFlag;

    }

    public void SetDefaultWeaponToCharacter ()
    {
        CurrentPlayableCharacter.SetDefaultWeaponToCharacter ();
    }
    
    public MainCharacter CurrentCharacter
    {
        get
        {
            return CurrentPlayableCharacter; 
        }
    }

    public bool CharacterIsInRage ()
    {
        return CurrentPlayableCharacter.IsInRage;
    }

    public void ShowKillStreakFace ()
    {
        CurrentPlayableCharacter.ShowKillStreakMeme();
    }

    public void ChangeDefaultWeaponAfterPauseShop()
    {
        CurrentPlayableCharacter.ChangeDefaultWeaponAfterPauseShop();
    }
}
