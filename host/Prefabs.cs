// The level scenes' prefabs, built in code and kept out of the scene: heroes, weapons and their
// bullets, zombies, bonuses, world objects and the loading screen. Sizes are world units.
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// Each prefab is built as a live object tree with Build's Obj, Sprite, Add and Audio helpers and
/// then passed to Engine.MakePrefab. Callers get that call's result back. Parts that must
/// themselves be prefabs, such as bullets, are made prefabs before the weapon or zombie that holds
/// them.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// The object's name is also the key for Build.Sprite, so Sprite("Tree") shows the sprite named
    /// "Tree". Build.Sprite is written in full because this method's own name hides the statically
    /// imported one.
    /// </summary>
    public static GameObject Sprite(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
    {
        GameObject go = Obj(name, parent, active, x, y);
        go.Add<SpriteRenderer>().sprite = Build.Sprite(name);
        return go;
    }

    /// <summary>
    /// Returns the collider, so callers can set its offset or disable it. A trigger collider
    /// reports overlaps but does not push bodies apart.
    /// </summary>
    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        BoxCollider2D box = go.Add<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A gravity scale of 0 makes a body fly straight, as bullets do. A kinematic body is not moved
    /// by forces or collisions.
    /// </summary>
    public static Rigidbody2D Body(GameObject go, float gravityScale = 1f, bool kinematic = false)
    {
        Rigidbody2D body = go.Add<Rigidbody2D>();
        body.gravityScale = gravityScale;
        body.isKinematic = kinematic;
        return body;
    }

    /// <summary>
    /// index must be a valid position in MenuScene.HeroNames. The hero's name, stats and enemy
    /// index all derive from it.
    /// </summary>
    public static GameObject Hero(int index, GameObject[] weapons)
    {
        GameObject hero = Obj(MenuScene.HeroNames[index]);
        hero.tag = Constants.ObjectTags.CHARACTER_TAG;
        hero.layer = LayerMask.NameToLayer("character");
        Body(hero);
        Box(hero, 1f, 2f, false);
        Audio(hero, "rage_scream", 1f);
        MainCharacter character = hero.Add<MainCharacter>();
        character.HeroName = MenuScene.HeroNames[index];
        // Later heroes are tougher but slower. For example, index 2 gives 100 + 50 = 150 health
        // and a top speed of 5 - 1 = 4.
        character.Health = 100f + 25f * index;
        character.MaxMoveSpeed = 5f - index * 0.5f;
        character.JumpVelocity = 400f;
        character.hitAnimationFadeSpeed = 2f;
        character.SameEnemyIndex = index;
        character.AlternateEnemyIndex = -1;
        character.BodySprite = Sprite("Body", hero.transform);
        character.BodySprite.Add<Animator>();
        character.HeadSprite = Sprite("Head", hero.transform, 0f, 0.8f);
        // The head's animator is added but starts disabled.
        character.HeadSprite.Add<Animator>().enabled = false;
        // The head sprites are looked up under the hero's name plus "_head", with 9 requested.
        character.HeadsArray = Sprites(character.HeroName + "_head", 9);
        // The rage sprite starts inactive.
        character.RageObject = Sprite("Rage", hero.transform, 0f, 0f, false);
        // The ground check's segment runs under the feet, into the ground.
        character.GroundRayCastTransform_1 = Obj("GroundRay1", hero.transform, true, 0f, -1.05f).transform;
        character.GroundRayCastTransform_2 = Obj("GroundRay2", hero.transform, true, 0f, -1.3f).transform;
        character.WeaponsArray = weapons;
        // Only the root hero is passed to MakePrefab, and its children go with it.
        return Engine.MakePrefab(hero);
    }

    /// <summary>A bullet: a body without gravity and a trigger tagged as a bullet.</summary>
    public static GameObject Bullet<T>(string name, float speed, float damage, bool blood) where T : Bullet
    {
        GameObject bullet = Sprite(name);
        bullet.tag = Constants.ObjectTags.BULLET_TAG;
        bullet.layer = LayerMask.NameToLayer("bullet");
        // The gravity scale is 0 here. ZombieBullet raises it afterwards for thrown bullets.
        Body(bullet, 0f);
        Box(bullet, 0.3f, 0.15f, true);
        T b = bullet.Add<T>();
        b.BulletSpeed = speed;
        b.Damage = damage;
        // Only pistol, shotgun and AKM bullets ask for blood. Rockets and zombie bullets pass
        // false.
        if (blood) Blood(bullet.transform);
        // The object is returned before it becomes a prefab, so callers can add children such as
        // the rocket's blast and explosion first.
        return bullet;
    }

    static void Blood(Transform parent)
    {
        GameObject blood = Obj("BloodParticle", parent);
        blood.Add<ParticleSystem>();
        blood.Add<BloodParticle>();
    }

    /// <summary>A firearm: hands holding the muzzle flashes and the bullet spawn point, the weapon's
    /// own (disabled) collider and its shot sound.</summary>
    static GameObject FireArm(string name, GameObject bulletPrefab, float fireRate, bool twoHanded)
    {
        GameObject weapon = Obj(name);
        // The weapon's own 0.5 by 0.5 trigger exists but starts disabled.
        Box(weapon, 0.5f, 0.5f, true).enabled = false;
        // The shot clip is looked up as the weapon name plus "_shot", for example "Shotgun_shot".
        Audio(weapon, name + "_shot", 0.2f);
        FireArm arm = weapon.Add<FireArm>();
        arm.WeaponStartPosition = new Vector2(0.2f, 0.1f);
        arm.ShootBulletPrefab = bulletPrefab;
        arm.FireRate = fireRate;
        arm.TwoHanded = twoHanded;
        GameObject hands = Sprite("Hands", weapon.transform);
        // Both muzzle flashes sit at x 0.8, 0.1 above and below the barrel line, with their
        // renderers switched off.
        Sprite("MuzzleFlash1", hands.transform, 0.8f, 0.1f).GetComponent<SpriteRenderer>().enabled = false;
        Sprite("MuzzleFlash2", hands.transform, 0.8f, -0.1f).GetComponent<SpriteRenderer>().enabled = false;
        arm.LeftHandSpriteObj = Sprite("LeftHand", hands.transform, 0.3f, 0.1f);
        arm.RightHandSpriteObj = Sprite("RightHand", hands.transform, 0.3f, -0.1f);
        // The hand transforms are listed left first, then right.
        arm.HandObjectsTransforms = new[] { arm.LeftHandSpriteObj.transform, arm.RightHandSpriteObj.transform };
        // The spawn point sits at x 0.9, just past the muzzle flashes at 0.8, so bullets appear in
        // front of the flash.
        arm.BulletSpawnObjectTransform = Obj("BulletSpawn", hands.transform, true, 0.9f, 0f).transform;
        // The holster hangs off the weapon root, not the hands.
        Sprite(name + "Holster", weapon.transform);
        // There are four hand sprites per firearm: idle and "_shot" for each hand, for example
        // "Akm_left_hand_shot".
        arm.OriginalLeftHandSprite = Build.Sprite(name + "_left_hand");
        arm.OriginalRightHandSprite = Build.Sprite(name + "_right_hand");
        arm.LeftHandAnimationSprite = Build.Sprite(name + "_left_hand_shot");
        arm.RightHandAnimationSprite = Build.Sprite(name + "_right_hand_shot");
        return weapon;
    }

    /// <summary>A bullet that explodes: its first child is a RocketExplosion with particles and sound.</summary>
    static void Explosion(Transform parent, string name)
    {
        GameObject explosion = Obj(name, parent);
        explosion.Add<ParticleSystem>();
        // The clip name derives from the explosion's name, so "RocketExplosion" plays
        // "RocketExplosion_sound".
        Audio(explosion, name + "_sound", 1.5f);
        explosion.Add<RocketExplosion>();
    }

    /// <summary>A weapon whose child trigger hurts while the trigger is held; the child is left out
    /// of raycasts so that the shield check sees past it.</summary>
    static GameObject BeamWeapon<TWeapon, TBullet>(string name, string tag, float damage, out GameObject beam) where TWeapon : Weapon where TBullet : Bullet
    {
        GameObject weapon = Obj(name);
        Audio(weapon, name + "_sound", 0.5f);
        TWeapon w = weapon.Add<TWeapon>();
        w.WeaponStartPosition = new Vector2(0.2f, 0.1f);
        GameObject hands = Sprite("Hands", weapon.transform);
        // Beam weapons get a single hand.
        w.HandObjectsTransforms = new[] { Sprite("LeftHand", hands.transform, 0.3f, 0f).transform };
        w.BulletSpawnObjectTransform = Obj("BulletSpawn", hands.transform, true, 0.9f, 0f).transform;
        // The beam starts at x 0.9, the same point as BulletSpawn. It is returned through beam so
        // the caller can add its collider and visuals.
        beam = Obj(name + "Beam", weapon.transform, true, 0.9f, 0f);
        beam.tag = tag;
        beam.layer = 2;
        // Only Damage is set on the beam's bullet, and the speed is left at its default.
        beam.Add<TBullet>().Damage = damage;
        return weapon;
    }

    /// <summary>The seven weapons in Weapon.WeaponType order.</summary>
    public static GameObject[] Weapons()
    {
        // The shotgun bullet travels at speed 12 for 25 damage, and the shotgun fires every 0.6
        // seconds.
        GameObject shotgun = FireArm("Shotgun", Engine.MakePrefab(Bullet<ShotgunBullet>("ShotgunBullet", 12f, 25f, true)), 0.6f, true);
        shotgun.GetComponent<FireArm>().IsShotgun = true;

        // The rocket stays a plain object until its blast and explosion children are attached.
        // Only then is it made a prefab, as the launcher's bullet.
        GameObject rocket = Bullet<Rocket>("Rocket", 10f, 30f, false);
        rocket.tag = Constants.ObjectTags.ROCKET_TAG;
        // The blast starts inactive, as a trigger circle of radius 1 dealing 40 damage, more than
        // the rocket's direct hit of 30.
        GameObject blast = Obj("RocketBlast", rocket.transform, false);
        blast.tag = Constants.ObjectTags.ROCKET_BLAST_TAG;
        blast.Add<CircleCollider2D>().isTrigger = true;
        blast.GetComponent<CircleCollider2D>().radius = 1f;
        blast.Add<RocketBlast>().Damage = 40f;
        Explosion(rocket.transform, "RocketExplosion");
        GameObject launcher = FireArm("RocketLauncher", Engine.MakePrefab(rocket), 1f, true);
        launcher.GetComponent<FireArm>().IsRocket = true;

        // The flame deals 0.5 damage and is the weakest of the beams. The laser deals 1 and the
        // chainsaw 2.
        GameObject flameThrower = BeamWeapon<FlameThrower, FlameThrowerBullet>("FlameThrower", Constants.ObjectTags.FLAME_TAG, 0.5f, out GameObject flame);
        // A 4-long box centred at offset 2.1 spans x 0.1 to 4.1 from the beam origin, which is 1.0
        // to 5.0 from the weapon.
        Box(flame, 4f, 0.6f, true).offset = new Vector2(2.1f, 0f);
        flame.Add<ParticleSystem>();

        GameObject laser = BeamWeapon<Laser, LaserCartridge>("Laser", Constants.ObjectTags.LASER_TAG, 1f, out GameObject beam);
        laser.GetComponent<Laser>().linePositions = new[] { new Vector3(0f, 0f, 0f), new Vector3(10f, 0f, 0f) };
        // The unit box is scaled by 10 on x and centred at 5.1, so it covers x 0.1 to 10.1 from
        // the weapon. This roughly matches the line drawn from 0 to 10.
        beam.transform.localPosition = new Vector3(5.1f, 0f, 0f);
        beam.transform.localScale = new Vector3(10f, 1f, 1f);
        Box(beam, 1f, 0.2f, true);
        // The mesh renderer is added but disabled.
        beam.Add<MeshRenderer>().enabled = false;
        LaserCartridge cartridge = beam.GetComponent<LaserCartridge>();
        cartridge.bulletImages = new[] { new Texture("laser0"), new Texture("laser1") };
        // Two images at 10 fps give each laser frame 0.1 seconds.
        cartridge.bulletAnimFps = 10f;

        // The chainsaw uses the base Bullet class for its blade.
        GameObject chainsaw = BeamWeapon<ChainSaw, Bullet>("Chainsaw", Constants.ObjectTags.CHAINSAW_TAG, 2f, out GameObject blade);
        // A 1.2-long box at offset 0.6 runs from the beam origin to 1.2 ahead of it.
        Box(blade, 1.2f, 0.5f, true).offset = new Vector2(0.6f, 0f);
        chainsaw.GetComponent<ChainSaw>().HitSoundClip = new AudioClip("chainsaw_hit", 0.3f);

        // The order must follow Weapon.WeaponType and ShopCanvas.WeaponNames. The Select hands
        // each weapon root to MakePrefab. Pistols fire every 0.25 seconds and the AKM every 0.12.
        return new[]
        {
            FireArm("DualPistols", Engine.MakePrefab(Bullet<PistolBullet>("PistolBullet", 15f, 10f, true)), 0.25f, false),
            shotgun,
            FireArm("Akm", Engine.MakePrefab(Bullet<AkmBullet>("AkmBullet", 18f, 8f, true)), 0.12f, true),
            flameThrower, launcher, laser, chainsaw,
        }.Select(Engine.MakePrefab).ToArray();
    }

    /// <summary>A zombie: a trigger tagged Enemy on a body (kinematic unless it jumps), and a body
    /// sprite whose death animation ends in DeathAnimationCallback; a zombie with a shot sound has
    /// it as its first child.</summary>
    public static T Zombie<T>(string name, float health, float speed, float y, bool kinematic = true, string shotSound = null) where T : Enemy
    {
        GameObject zombie = Obj(name);
        zombie.tag = Constants.ObjectTags.ENEMY_TAG;
        zombie.layer = LayerMask.NameToLayer("enemy");
        // Zombies are kinematic by default, so physics does not move them. Enemy.Move sets their
        // position directly.
        Body(zombie, 1f, kinematic);
        // This is a trigger box. The jumper adds a solid one later.
        Box(zombie, 1f, 2f, true);
        T enemy = zombie.Add<T>();
        enemy.Health = health;
        enemy.MoveSpeed = speed;
        // Every zombie built here deals 10 hit damage.
        enemy.HitDamage = 10f;
        enemy.startPositionY = y;
        // The minimized height is 0.5 below the normal one, so y -2 gives -2.5. Enemy.Move pins
        // the zombie there while it is minimized.
        enemy.MinimizeNewPositionY = y - 0.5f;
        // The shot sound lives on a child named ShootSfx, and only when a clip name is given.
        if (shotSound != null) Audio(Obj("ShootSfx", zombie.transform), shotSound, 1f);
        GameObject body = Sprite(name + "Body", zombie.transform);
        // The animator sits on the body child, where Enemy.RunDeathAnimation finds it through
        // GetComponentInChildren and sets the "death" trigger.
        body.Add<Animator>().AddEvent("death", "DeathAnimationCallback", 0.5f);
        body.Add<ZombieAnimationCallback>();
        // The component is returned so callers can set subclass fields. Arrays take its
        // gameObject.
        return enemy;
    }

    /// <summary>A bullet that a zombie throws: on the zombiebullet layer, exploding where it lands.</summary>
    public static GameObject ZombieBullet<T>(string name, float speed, float damage, float gravity) where T : Bullet
    {
        GameObject bullet = Bullet<T>(name, speed, damage, false);
        // Bullet<T> is called with blood false, and the bullet's layer is then changed to
        // zombiebullet.
        bullet.layer = LayerMask.NameToLayer("zombiebullet");
        // A gravity of 0 makes the Shoop laser fly straight, while the troll's bullet, with
        // gravity 1, falls.
        bullet.GetComponent<Rigidbody2D>().gravityScale = gravity;
        // The explosion name derives from the bullet's, for example "ShoopLaserExplosion".
        Explosion(bullet.transform, name + "Explosion");
        return bullet;
    }

    /// <summary>A flying zombie that throws bulletPrefab every shootInterval seconds.</summary>
    public static T Flyer<T>(string name, GameObject bulletPrefab, float y, string shotSound = null) where T : FlyingRage
    {
        // Every flyer has 40 health and speed 2 and is always kinematic.
        T flyer = Zombie<T>(name, 40f, 2f, y, true, shotSound);
        flyer.bulletPrefab = bulletPrefab;
        flyer.shootInterval = 2f;
        // With ShouldMinimize false, Enemy.Move keeps a flyer at full scale and at its start
        // height even while Minimized is set.
        flyer.ShouldMinimize = false;
        return flyer;
    }

    public static GameObject TrollBullet()
    {
        // The bullet has speed 0, 15 damage and full gravity. It is launched through
        // ShootForceMultiplier rather than BulletSpeed.
        GameObject bullet = ZombieBullet<FLyingZombieBullet>("FLyingZombieBullet", 0f, 15f, 1f);
        bullet.GetComponent<FLyingZombieBullet>().ShootForceMultiplier = new Vector2(350f, 350f);
        return Engine.MakePrefab(bullet);
    }

    /// <summary>The zombies in EnemyManager's order: walker, jumper, troll, Shoop.</summary>
    public static GameObject[] Enemies()
    {
        // The jumper is non-kinematic so physics can move it. Its mass of 2 and speed of 1.2 make
        // it heavier and slower than the walker at 1.5.
        Walker jumper = Zombie<Walker>("Jumper", 30f, 1.2f, -2f, false);
        jumper.Jumper = true;
        jumper.GetComponent<Rigidbody2D>().mass = 2f;
        // This second, solid box lets the jumper stand on the ground, while the trigger from
        // Zombie still detects hits.
        Box(jumper.gameObject, 1f, 2f, false);

        // The Shoop laser travels at speed 6 for 10 damage.
        GameObject laser = ZombieBullet<ShoopLaser>("ShoopLaser", 6f, 10f, 0f);
        Shoop shoop = Flyer<Shoop>("Shoop", Engine.MakePrefab(laser), 3f, "shoop_laser");

        return new[]
        {
            Zombie<Walker>("Walker", 30f, 1.5f, -2f).gameObject,
            jumper.gameObject,
            Flyer<Troll>("Troll", TrollBullet(), 2.5f).gameObject,
            shoop.gameObject,
        }.Select(Engine.MakePrefab).ToArray();
    }

    /// <summary>Bonuses: 0 the weapon bonus (frames 0-5 give weapons 1-6), 1 health, 2 minimize the
    /// enemies, 3 minimize the hero.</summary>
    public static GameObject[] Bonuses()
    {
        // A single weapon bonus object flips through nine frames instead of one prefab per weapon.
        GameObject weaponBonus = Sprite("WeaponBonus");
        weaponBonus.layer = LayerMask.NameToLayer("bonus");
        Box(weaponBonus, 1f, 1f, true);
        BonusObject bonus = weaponBonus.Add<BonusObject>();
        // Each frame is looked up as "bonus_" plus the name, for example "bonus_shotgun".
        bonus.BonusFramesArray = new[] { "shotgun", "akm", "flamethrower", "rocketlauncher", "laser", "chainsaw", "health", "minimize_enemies", "minimize_hero" }
            .Select(n => Build.Sprite("bonus_" + n)).ToArray();
        // The weapon bonus is made a prefab here, and the other three inside PowerUp.
        return new[]
        {
            Engine.MakePrefab(weaponBonus),
            PowerUp("HealthBonus", BonusObject.BonusType.HealthBonus),
            PowerUp("MinimizeEnemiesBonus", BonusObject.BonusType.MinimizeEnemiesBonus),
            PowerUp("MinimizeHeroBonus", BonusObject.BonusType.MinimizeCharacterBonus),
        };
    }

    /// <summary>
    /// Each power-up is a sprite on the bonus layer with a 1 by 1 trigger, tagged with its
    /// BonusType.
    /// </summary>
    static GameObject PowerUp(string name, BonusObject.BonusType type)
    {
        GameObject go = Sprite(name);
        go.layer = LayerMask.NameToLayer("bonus");
        Box(go, 1f, 1f, true);
        go.Add<PowerUpBonus>().currentBonusType = type;
        return Engine.MakePrefab(go);
    }

    public static GameObject[] WorldObjects()
    {
        // The spawn positions, x 12 with y -2 for the tree and -1.5 for the house, are stored in
        // the prefabs.
        GameObject tree = Sprite("Tree", null, 12f, -2f);
        tree.Add<WorldObject>();
        GameObject house = Sprite("House", null, 12f, -1.5f);
        house.Add<WorldObject>();
        return new[] { Engine.MakePrefab(tree), Engine.MakePrefab(house) };
    }

    public static GameObject Loading()
    {
        GameObject loading = Canvas("Loading", false);
        // The label reading "Loading..." is the canvas's only child.
        Label("LoadingText", loading.transform, "Loading...");
        return Engine.MakePrefab(loading);
    }
}
