/*
 * Runs a bonus whose own Start is empty and whose Update only calls MoveBonus. On contact with a
 * projectile tag or the character, currentBonusType goes as an int to GotBonus on the touching
 * character, or on the projectile's shooter.
 */
using UnityEngine;

public class PowerUpBonus : BonusObject
{
	private void Start ()
	{	
        
    }

    private void Update ()
    {
        MoveBonus();
    }

    protected virtual void MoveBonus ()
    {
        base.MoveBonus();
    }

    protected virtual void DestroyBonus()
    {
        base.DestroyBonus();
    }

    private void OnTriggerEnter2D(Collider2D coll2D) 
	{        
        if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG || coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG || coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG || coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG || coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG)
        {
            Bullet bulletObject = coll2D.gameObject.GetComponent<Bullet>();
            // The int follows BonusType's declaration order, from 0 for ShotgunWeaponBonus to 8
            // for MinimizeCharacterBonus.
            bulletObject.ShooterWeapon.characterObject.GetComponent<MainCharacter>().GotBonus((int)currentBonusType);
			DestroyBonus();
        }

        if (coll2D.tag == Constants.ObjectTags.CHARACTER_TAG)
        {
            coll2D.GetComponent<MainCharacter>().GotBonus((int)currentBonusType);
			DestroyBonus();
        }
    }
}
