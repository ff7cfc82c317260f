/*
 * A Bullet subclass that passes Update and Shoot straight to the base class. BleedEnemy makes a
 * child BloodParticle bleed when one is present.
 */
using UnityEngine;

/// <summary>
/// Class defines custom logic for Shotgun Bullet prefab
/// </summary>
public class ShotgunBullet : Bullet
{
    private bool scaleProcessed;
    public Vector3 dstScale = new Vector3(2.0f, 2.0f, 2.0f);
    public float scaleSpeed = 5.0f;

    void Start()
    {
        this.scaleProcessed = false;
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Shoot(Vector2 direction)
    {
        base.Shoot(direction);
    }

    public override void BleedEnemy()
    {
        // With no BloodParticle child, BleedEnemy does nothing.
        if (this.GetComponentInChildren<BloodParticle>())
        {
            this.GetComponentInChildren<BloodParticle>().Bleed();
        }
    }
}
