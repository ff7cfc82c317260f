// The level scenes' prefabs, built in code and kept out of the scene: heroes, weapons and their
// bullets, zombies, bonuses, world objects and the loading screen. Sizes are world units.
using System.Linq;
using UnityEngine;
using static Build;

public static class Prefabs
{
    public static GameObject Sprite(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
    {
        GameObject go = Obj(name, parent, active, x, y);
        go.Add<SpriteRenderer>().sprite = Build.Sprite(name);
        return go;
    }

    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        BoxCollider2D box = go.Add<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    public static Rigidbody2D Body(GameObject go, float gravityScale = 1f, bool kinematic = false)
    {
        Rigidbody2D body = go.Add<Rigidbody2D>();
        body.gravityScale = gravityScale;
        body.isKinematic = kinematic;
        return body;
    }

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
        character.Health = 100f + 25f * index;
        character.MaxMoveSpeed = 5f - index * 0.5f;
        character.JumpVelocity = 400f;
        character.hitAnimationFadeSpeed = 2f;
        character.SameEnemyIndex = index;
        character.AlternateEnemyIndex = -1;
        character.BodySprite = Sprite("Body", hero.transform);
        character.BodySprite.Add<Animator>();
        character.HeadSprite = Sprite("Head", hero.transform, 0f, 0.8f);
        character.HeadSprite.Add<Animator>().enabled = false;
        character.HeadsArray = Sprites(character.HeroName + "_head", 9);
        character.RageObject = Sprite("Rage", hero.transform, 0f, 0f, false);
        // The ground check's segment runs under the feet, into the ground.
        character.GroundRayCastTransform_1 = Obj("GroundRay1", hero.transform, true, 0f, -1.05f).transform;
        character.GroundRayCastTransform_2 = Obj("GroundRay2", hero.transform, true, 0f, -1.3f).transform;
        character.WeaponsArray = weapons;
        return Engine.MakePrefab(hero);
    }

    /// <summary>A bullet: a body without gravity and a trigger tagged as a bullet.</summary>
    public static GameObject Bullet<T>(string name, float speed, float damage, bool blood) where T : Bullet
    {
        GameObject bullet = Sprite(name);
        bullet.tag = Constants.ObjectTags.BULLET_TAG;
        bullet.layer = LayerMask.NameToLayer("bullet");
        Body(bullet, 0f);
        Box(bullet, 0.3f, 0.15f, true);
        T b = bullet.Add<T>();
        b.BulletSpeed = speed;
        b.Damage = damage;
        if (blood) Blood(bullet.transform);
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
    public static GameObject FireArm(string name, GameObject bulletPrefab, float fireRate, bool twoHanded)
    {
        GameObject weapon = Obj(name);
        Box(weapon, 0.5f, 0.5f, true).enabled = false;
        Audio(weapon, name + "_shot", 0.2f);
        FireArm arm = weapon.Add<FireArm>();
        arm.WeaponStartPosition = new Vector2(0.2f, 0.1f);
        arm.ShootBulletPrefab = bulletPrefab;
        arm.FireRate = fireRate;
        arm.TwoHanded = twoHanded;
        GameObject hands = Sprite("Hands", weapon.transform);
        Sprite("MuzzleFlash1", hands.transform, 0.8f, 0.1f).GetComponent<SpriteRenderer>().enabled = false;
        Sprite("MuzzleFlash2", hands.transform, 0.8f, -0.1f).GetComponent<SpriteRenderer>().enabled = false;
        arm.LeftHandSpriteObj = Sprite("LeftHand", hands.transform, 0.3f, 0.1f);
        arm.RightHandSpriteObj = Sprite("RightHand", hands.transform, 0.3f, -0.1f);
        arm.HandObjectsTransforms = new[] { arm.LeftHandSpriteObj.transform, arm.RightHandSpriteObj.transform };
        arm.BulletSpawnObjectTransform = Obj("BulletSpawn", hands.transform, true, 0.9f, 0f).transform;
        Sprite(name + "Holster", weapon.transform);
        arm.OriginalLeftHandSprite = Build.Sprite(name + "_left_hand");
        arm.OriginalRightHandSprite = Build.Sprite(name + "_right_hand");
        arm.LeftHandAnimationSprite = Build.Sprite(name + "_left_hand_shot");
        arm.RightHandAnimationSprite = Build.Sprite(name + "_right_hand_shot");
        return weapon;
    }

    /// <summary>The seven weapons in Weapon.WeaponType order.</summary>
    public static GameObject[] Weapons()
    {
        GameObject pistols = Engine.MakePrefab(FireArm("DualPistols", Engine.MakePrefab(Bullet<PistolBullet>("PistolBullet", 15f, 10f, true)), 0.25f, false));
        return new[] { pistols, pistols, pistols, pistols, pistols, pistols, pistols };
    }

    /// <summary>A zombie: a kinematic body with a trigger tagged Enemy, and a body sprite whose
    /// death animation ends in DeathAnimationCallback.</summary>
    public static GameObject Zombie<T>(string name, float health, float speed, float y) where T : Enemy
    {
        GameObject zombie = Obj(name);
        zombie.tag = Constants.ObjectTags.ENEMY_TAG;
        zombie.layer = LayerMask.NameToLayer("enemy");
        Body(zombie, 1f, true);
        Box(zombie, 1f, 2f, true);
        T enemy = zombie.Add<T>();
        enemy.Health = health;
        enemy.MoveSpeed = speed;
        enemy.HitDamage = 10f;
        enemy.startPositionY = y;
        enemy.MinimizeNewPositionY = y - 0.5f;
        GameObject body = Sprite(name + "Body", zombie.transform);
        body.Add<Animator>().AddEvent("death", "DeathAnimationCallback", 0.5f);
        body.Add<ZombieAnimationCallback>();
        return zombie;
    }

    public static GameObject[] Enemies()
    {
        return new[] { Engine.MakePrefab(Zombie<Walker>("Walker", 30f, 1.5f, -2f)) };
    }

    /// <summary>Bonuses: 0 the weapon bonus (frames 0-5 give weapons 1-6), 1 health, 2 minimize the
    /// enemies, 3 minimize the hero.</summary>
    public static GameObject[] Bonuses()
    {
        GameObject weaponBonus = Sprite("WeaponBonus");
        weaponBonus.layer = LayerMask.NameToLayer("bonus");
        Box(weaponBonus, 1f, 1f, true);
        BonusObject bonus = weaponBonus.Add<BonusObject>();
        bonus.BonusFramesArray = new[] { "shotgun", "akm", "flamethrower", "rocketlauncher", "laser", "chainsaw", "health", "minimize_enemies", "minimize_hero" }
            .Select(n => Build.Sprite("bonus_" + n)).ToArray();
        return new[]
        {
            Engine.MakePrefab(weaponBonus),
            PowerUp("HealthBonus", BonusObject.BonusType.HealthBonus),
            PowerUp("MinimizeEnemiesBonus", BonusObject.BonusType.MinimizeEnemiesBonus),
            PowerUp("MinimizeHeroBonus", BonusObject.BonusType.MinimizeCharacterBonus),
        };
    }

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
        GameObject tree = Sprite("Tree", null, 12f, -2f);
        tree.Add<WorldObject>();
        GameObject house = Sprite("House", null, 12f, -1.5f);
        house.Add<WorldObject>();
        return new[] { Engine.MakePrefab(tree), Engine.MakePrefab(house) };
    }

    public static GameObject Loading()
    {
        GameObject loading = Canvas("Loading", false);
        Label("LoadingText", loading.transform, "Loading...");
        return Engine.MakePrefab(loading);
    }
}
