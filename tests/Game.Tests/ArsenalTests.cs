/*
 * Each test starts a level or the menu through GameTest helpers, drives it with scripted commands
 * such as waits, stick input and clicks, and then reads components and global counters to check
 * what the game scripts did. The helpers below store the default weapon in PlayerPrefs before the
 * level loads, limit spawning to one zombie prefab, move the first zombie from Zombies to a set
 * distance in front of the hero, and turn a target point into a stick direction. The joystick test
 * instead builds its own objects and steps the engine directly.
 */
using System.Linq;
using Telrolin.HungryNemo.InputManager;
using Telrolin.Plugins.GameServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The weapons, bonuses and other zombies, the arena, the boss levels and the joystick adapter.</summary>
public class ArsenalTests : GameTest
{
    /// <summary>
    /// The preference has to be written before StartLevel for the level to pick it up, and the
    /// final check confirms that the hero's weapon child is a clone of the prefab named at this
    /// index.
    /// </summary>
    static void StartWithWeapon(int weapon, int level = 1)
    {
        PlayerPrefs.SetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF, weapon);
        StartLevel(level);
        Run("wait 0.1");
        Assert.Equal(ShopCanvas.WeaponNames[weapon] + "(Clone)", Hero.GetComponentInChildren<Weapon>().name);
    }

    /// <summary>Only this kind of zombie comes, from the next spawn on.</summary>
    static void OnlyZombies(int prefab) { Active<EnemyManager>("GameDirector").EnemiesRandomerArray = new[] { prefab }; }

    /// <summary>
    /// The 2.2 second wait is there so that at least one zombie exists, because First throws on an
    /// empty sequence. Only x is moved: with the hero at x 0 and distance 4, the zombie goes to x 4
    /// at its own height and z 0.
    /// </summary>
    static Enemy Ahead(float distance)
    {
        Run("wait 2.2");
        Enemy zombie = Zombies.First();
        zombie.transform.position = new Vector3(Hero.transform.position.x + distance, zombie.transform.position.y, 0f);
        return zombie;
    }

    /// <summary>
    /// The direction runs from the weapon's muzzle to the target in 2D and is normalised, so a
    /// target straight to the right gives "stick shoot 1 0". The invariant culture keeps '.' as the
    /// decimal separator whatever the machine's locale.
    /// </summary>
    static string Aim(Vector3 target)
    {
        Vector2 d = ((Vector2)(target - Hero.GetComponentInChildren<Weapon>().BulletSpawnObjectTransform.position)).normalized;
        return "stick shoot " + d.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + d.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void FirearmFromTheShopKillsAndAWeaponBonusLastsUntilItsMeterRunsDown()
    {
        StartWithWeapon(2);
        Enemy zombie = Ahead(4f);
        Run("stick shoot 1 0", "wait 1", "stick shoot off");
        Assert.True(zombie.Killed);
        // Either a bullet is still in flight or the kill has already been counted, so both
        // outcomes are accepted.
        Assert.True(Count("AkmBullet(Clone)") > 0 || GlobalStats.LevelKillsCounter == 1);

        // After 9 more seconds exactly one weapon bonus is expected, and Single fails on zero or
        // several.
        Run("wait 9");
        BonusObject bonus = Object.FindObjectsOfType<BonusObject>().Single();
        Run("wait 2.5");
        // Putting the bonus on the hero picks it up, and the bonus object is then gone.
        bonus.transform.position = Hero.transform.position;
        Run("wait 0.1");
        Assert.True(bonus == null);
        int weapon = Hero.CurrentWeaponNumber;
        Assert.InRange(weapon, 1, 6);
        Assert.Equal(ShopCanvas.WeaponNames[weapon] + "(Clone)", Hero.GetComponentInChildren<Weapon>().name);
        Assert.Equal(ShopCanvas.WeaponNames[weapon], Hud.WeaponNameTextObject.text);
        // The icon index is one below the weapon number, so weapon 3 expects the sprite
        // "hud_weapon2".
        Assert.Equal("hud_weapon" + (weapon - 1), Hud.BonusIconImg.sprite.name);
        Assert.True(Hud.WeaponBarProgressImage.transform.parent.gameObject.activeSelf);

        // After 6 seconds the bonus meter has run out, so the hero is back on Akm and the meter is
        // hidden.
        Run("wait 6");
        Assert.Equal("Akm(Clone)", Hero.GetComponentInChildren<Weapon>().name);
        Assert.False(Hud.WeaponBarProgressImage.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void WeaponBonusCannotBeShotBeforeItIsOnScreen()
    {
        StartWithWeapon(0);
        // A huge health value keeps zombies from ending the run during the long waits.
        Hero.Health = 1e6f;
        Run("wait 10.2");
        BonusObject bonus = Object.FindObjectsOfType<BonusObject>().Single();
        // Six aimed bursts over 1.5 seconds, while the bonus is not yet on screen, must leave it
        // untouched and leave the weapon unchanged.
        for (int i = 0; i < 6; i++) Run(Aim(bonus.transform.position), "wait 0.25");
        Assert.True(bonus != null);
        Assert.Equal(0, Hero.CurrentWeaponNumber);
        // Up to 16 more bursts are fired, stopping as soon as the bonus is hit.
        for (int i = 0; i < 16 && bonus != null; i++) Run(Aim(bonus.transform.position), "wait 0.25");
        Assert.True(bonus == null);
        Assert.NotEqual(0, Hero.CurrentWeaponNumber);
    }

    [Fact]
    public void FlameThrowerBurnsOnlyWhileTheTriggerIsHeld()
    {
        StartWithWeapon(3);
        Enemy zombie = Ahead(3f);
        Collider2D flame = Hero.GetComponentInChildren<FlameThrowerBullet>().GetComponent<Collider2D>();
        Run("stick shoot 1 0", "wait 0.2");
        Assert.True(flame.enabled);
        Assert.True(flame.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Hero.GetComponentInChildren<FlameThrower>().GetComponent<AudioSource>().isPlaying);
        // Zombies start at 30 health, as the chainsaw test checks, so any burn shows here.
        Assert.True(zombie.Health < 30f);
        Run("stick shoot off", "wait 0.1");
        // Health is read after the trigger is released, and the 0.3 second wait that follows must
        // leave it unchanged.
        float health = zombie.Health;
        Assert.False(flame.enabled);
        Assert.False(flame.GetComponent<ParticleSystem>().isPlaying);
        Run("wait 0.3");
        Assert.Equal(health, zombie.Health);
        Run("stick shoot 1 0", "wait 1.5");
        Assert.True(zombie.Killed);
    }

    [Fact]
    public void RocketExplodesOnAZombieAndItsBlastKills()
    {
        StartWithWeapon(4);
        // The extra wait lets a second zombie spawn so that Last differs from the one that Ahead
        // moves.
        Run("wait 2.1");
        Enemy hit = Ahead(5f), nearby = Zombies.Last();
        nearby.transform.position = hit.transform.position + new Vector3(0.5f, 0f, 0f);
        // Matching speeds keep the second zombie 0.5 units behind the first, inside the blast.
        nearby.MoveSpeed = hit.MoveSpeed;
        Run("stick shoot 1 0", "wait 2.5", "stick shoot off");
        Assert.Equal(0f, hit.Health);
        Assert.Equal(-10f, nearby.Health);
        Assert.True(hit.Killed && nearby.Killed);
        // The explosion must be detached from the rocket and still playing its particles.
        Assert.Contains(Object.FindObjectsOfType<RocketExplosion>(), e => e.transform.parent == null && e.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void ChainsawCutsWhileHeldWithItsSoundAndFace()
    {
        StartWithWeapon(6);
        Assert.Equal("Gunner_head2", Hero.HeadSprite.GetComponent<SpriteRenderer>().sprite.name);
        Enemy zombie = Ahead(1.6f);
        Run("wait 0.1");
        // With no input for 0.1 seconds, the zombie in reach still has its full 30 health.
        Assert.Equal(30f, zombie.Health);
        Run("stick shoot 1 0", "wait 0.1");
        Assert.True(zombie.Health < 30f);
        Assert.True(Hero.GetComponentInChildren<ChainSaw>().GetComponent<AudioSource>().isPlaying);
        Run("wait 0.5");
        Assert.True(zombie.Killed);
        Run("stick shoot off", "wait 0.5");
        Assert.False(Hero.GetComponentInChildren<ChainSaw>().GetComponentInChildren<Collider2D>().enabled);
    }

    [Fact]
    public void RageDamageReplacesTheBulletsOwnDamage()
    {
        StartWithWeapon(0);
        Enemy zombie = Ahead(4f);
        Run("click RageButton", "stick shoot 1 0", "wait 0.7", "stick shoot off");
        Assert.True(zombie.Killed);
        // Exactly one bullet hit at rage damage is expected, so the health left is 30 minus that
        // damage and not the pistol bullet's own damage.
        Assert.Equal(30f - Constants.InGameSettings.RAGE_BULLET_DAMAGE, zombie.Health);
    }

    [Fact]
    public void JumperHopsOnItsTimerUnderLowerGravity()
    {
        StartLevel(1);
        // Prefab index 1 is expected to spawn a Walker with Jumper set.
        OnlyZombies(1);
        Run("wait 2.1");
        Walker jumper = Object.FindObjectsOfType<Walker>().Single();
        Assert.True(jumper.Jumper);
        Run("wait 0.3");
        float ground = jumper.transform.position.y, x = jumper.transform.position.x;
        Assert.Equal(0.7f, jumper.GetComponent<Rigidbody2D>().gravityScale);
        // The height above the first sample is taken every 0.1 seconds for 3 seconds, 30 samples
        // in all.
        float[] heights = Enumerable.Range(0, 30).Select(i => { Run("wait 0.1"); return jumper.transform.position.y - ground; }).ToArray();
        int top = System.Array.IndexOf(heights, heights.Max());
        Assert.True(heights[top] > 0.5f);
        // Some sample after the peak must be back at ground level, which shows that the jump
        // lands.
        Assert.Contains(heights.Skip(top), h => h < 0.01f);
        // Walking continues through the jumps: over 3 seconds x falls by three times MoveSpeed, so
        // a speed of 1 gives 3 units, checked to one decimal place.
        Assert.Equal(x - jumper.MoveSpeed * 3f, jumper.transform.position.x, 1);
    }

    [Fact]
    public void TrollBouncesAndThrowsBulletsThatHurtTheHeroOrExplodeOnTheGround()
    {
        StartLevel(1);
        OnlyZombies(2);
        Run("wait 2.1");
        Troll troll = Object.FindObjectsOfType<Troll>().Single();
        float minX = 99f, maxX = -99f;
        Run("wait 4");
        // 60 samples a quarter second apart cover 15 seconds, and the troll must stay at height
        // 2.5 while x reaches both ends near -6 and 6.
        for (int i = 0; i < 60; i++)
        {
            Run("wait 0.25");
            minX = Mathf.Min(minX, troll.transform.position.x);
            maxX = Mathf.Max(maxX, troll.transform.position.x);
            Assert.Equal(2.5f, troll.transform.position.y);
        }
        Assert.InRange(minX, -6.2f, -5.8f);
        Assert.InRange(maxX, 5.8f, 6.2f);
        Assert.True(Hero.Health < 100f);
        Assert.Contains("FLyingZombieBulletExplosion", Object.FindObjectsOfType<RocketExplosion>().Select(e => e.name));
    }

    [Fact]
    public void ShoopStopsSweepsAndFiresLasersOnTheZombieBulletLayer()
    {
        StartLevel(1);
        OnlyZombies(3);
        Hero.Health = 1e6f;
        Run("wait 2.1");
        Shoop shoop = Object.FindObjectsOfType<Shoop>().Single();
        Run("wait 8");
        float x = shoop.transform.position.x;
        // After 8 seconds the shoop has stopped somewhere within 5.1 units of the centre.
        Assert.InRange(x, -5.1f, 5.1f);
        float angle = shoop.transform.rotation.eulerAngles.z;
        Run("wait 2");
        Assert.Equal(x, shoop.transform.position.x);
        Assert.NotEqual(angle, shoop.transform.rotation.eulerAngles.z);
        // The test polls for up to 2 seconds until a laser exists.
        for (int i = 0; i < 20 && !Object.FindObjectsOfType<ShoopLaser>().Any(); i++) Run("wait 0.1");
        ShoopLaser laser = Object.FindObjectsOfType<ShoopLaser>().First();
        Assert.Equal(LayerMask.NameToLayer("zombiebullet"), laser.gameObject.layer);
        Assert.True(laser.GetComponent<Rigidbody2D>().velocity.y < 0f);
        Run("wait 3");
        Assert.True(Hero.Health < 1e6f);

        // After a swing to 45 degrees the next one goes on past straight down to 315.
        bool left = false, rightAfterLeft = false;
        for (int i = 0; i < 100 && !rightAfterLeft; i++)
        {
            Run("wait 0.5");
            float z = shoop.transform.rotation.eulerAngles.z;
            // eulerAngles.z lies between 0 and 360, so a swing to the left lands between 40 and
            // 180, and a later angle between 180 and 320 shows the swing back past straight down.
            left |= z > 40f && z < 180f;
            rightAfterLeft |= left && z > 180f && z < 320f;
        }
        Assert.True(rightAfterLeft);
    }

    [Fact]
    public void PowerUpsHealMinimizeZombiesForStompingAndShrinkTheHeroForAWhile()
    {
        StartReturning();
        Run("click Play", "click ArenaMode", "wait 0.1");
        Hero.Health = 1e6f;
        // The first power-up in the arena is expected within 31 seconds.
        Run("wait 31");
        PowerUpBonus health = Object.FindObjectsOfType<PowerUpBonus>().Single();
        Assert.Equal(BonusObject.BonusType.HealthBonus, health.currentBonusType);
        Hero.Health = 50f;
        health.transform.position = Hero.transform.position;
        Run("wait 0.1");
        // Health goes from 50 to 80, a heal of 30, and the heal counter rises by one.
        Assert.Equal(80f, Hero.Health);
        Assert.Equal(1, GlobalStats.HealsUsedCounter);
        Hero.Health = 1e6f;

        // Prefab index 2 is expected to shrink the zombies and index 3 the hero, as the checks
        // below show.
        GameObject[] bonuses = Active<BonusObjectManager>("GameDirector").PrefabObjects;
        Object.Instantiate(bonuses[2], Hero.transform.position, Quaternion.identity);
        Run("wait 0.1");
        Enemy zombie = Zombies.First(z => !z.Killed);
        Assert.Equal(Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, zombie.transform.localScale.x);
        int kills = GlobalStats.LevelKillsCounter;
        // Moving a minimised zombie under the hero counts as a stomp that kills it.
        zombie.transform.position = new Vector3(Hero.transform.position.x, zombie.transform.position.y, 0f);
        Run("wait 0.1");
        Assert.True(zombie.Killed);
        Assert.Equal(kills + 1, GlobalStats.LevelKillsCounter);

        Object.Instantiate(bonuses[3], Hero.transform.position, Quaternion.identity);
        Run("wait 0.1");
        Assert.Equal(0.5f, Hero.transform.localScale.x);
        Run("wait 10");
        // Ten seconds later the hero and all living zombies are back at scale 1.
        Assert.Equal(1f, Hero.transform.localScale.x);
        Assert.All(Zombies.Where(z => !z.Killed), z => Assert.Equal(1f, z.transform.localScale.x));
    }

    [Fact]
    public void ArenaWidensItsZombiesSpeedsUpAndSubmitsKillsOnGameOver()
    {
        StartReturning();
        Run("click Play", "click ArenaMode", "wait 0.1");
        Hero.Health = 1e6f;
        EnemyManager enemies = Active<EnemyManager>("GameDirector");
        Run("wait 10");
        // The spawn count after the first 10 seconds is the baseline, and spawns in the 10 seconds
        // after the 50 second mark must exceed it.
        int early = enemies.GetTotalEnemiesCounter();
        Assert.DoesNotContain(Zombies, z => z is FlyingRage);
        Run("wait 40");
        int before = enemies.GetTotalEnemiesCounter();
        Run("wait 10");
        Assert.True(enemies.GetTotalEnemiesCounter() - before > early);
        Assert.Contains(Object.FindObjectsOfType<Troll>(), t => true);
        Assert.Null(Active("LevelProgress"));

        // The kills are set to 7 before the hero dies at 1 health, and the game over then submits
        // 7 to the arena leaderboard.
        GlobalStats.LevelKillsCounter = 7;
        Hero.Health = 1f;
        Run("wait 5");
        Assert.NotNull(Active("GameOverCanvas"));
        Assert.Contains(7L, GameServiceController.Instance.Scores[Constants.InGameSettings.LEADERBOARD_ID_ARENA]);
    }

    [Fact]
    public void BossLevelHasNoWavesAShieldThatAbsorbsBulletsAndGrenades()
    {
        StartLevel(20);
        Assert.True(Constants.InGameSettings.IsBossLevel);
        Assert.Null(Active("LevelProgress"));
        Assert.Equal(new Vector3(7f, -2f, 0f), Active("EscapeDoor").transform.position);
        // The background's x is recorded so the test can show that the boss level never scrolls.
        float x = Active("Background1").transform.position.x;
        Run("stick shoot 1 0", "wait 1");
        Assert.True(Active<AudioSource>("BossShield").isPlaying);
        // No pistol bullet gets past x 6.5, so the shield stops them.
        Assert.DoesNotContain(Object.FindObjectsOfType<PistolBullet>(), b => b.transform.position.x > 6.5f);
        Run("stick shoot off", "wait 8");
        // After 8 seconds the only zombies present are grenade throwers.
        Assert.DoesNotContain(Zombies, z => z.name != "GrenadeThrower");
        Assert.Equal(x, Active("Background1").transform.position.x);
        Assert.True(Hero.Health < 100f);
        Assert.Contains("BossGrenadeExplosion", Object.FindObjectsOfType<RocketExplosion>().Select(e => e.name));
    }

    [Fact]
    public void JoystickAdapterRaisesTheDirectionPastItsDeadZoneAndSnapsBack()
    {
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.AddComponent<Camera>();
        GameObject pad = new GameObject("Pad");
        JoystickInputAdapter adapter = pad.AddComponent<JoystickInputAdapter>();
        adapter.IdlePosition = new GameObject("Idle").transform;
        adapter.TopLeftEdge = new GameObject("TopLeft").transform;
        adapter.TopLeftEdge.position = new Vector3(-2f, 2f, 0f);
        adapter.BottomRightEdge = new GameObject("BottomRight").transform;
        adapter.BottomRightEdge.position = new Vector3(2f, -2f, 0f);
        adapter.StickTransform = new GameObject("Stick").transform;
        float right = 0f, left = 0f, up = 0f, down = 0f;
        adapter.OnMoveRightEvent += a => right = a;
        adapter.OnMoveLeftEvent += a => left = a;
        adapter.OnMoveUpEvent += a => up = a;
        adapter.OnMoveDownEvent += a => down = a;
        // The first step runs the adapter's start before any pointer input arrives.
        Engine.Step();

        adapter.OnPointerEnter();
        // At 720 pixels high the pointer sits 72 pixels right of and 144 below the centre, which
        // is expected to give right 0.5 and down 1.
        Input.mousePosition = new Vector3(Screen.width / 2f + Screen.height / 10f, Screen.height / 2f - Screen.height / 5f, 0f);
        Engine.Step();
        Assert.Equal(0.5f, right, 2);
        Assert.Equal(1f, down, 2);
        Assert.Equal(0f, left + up);

        // A pointer 7.2 pixels left of the centre is inside the dead zone. Right is cleared first
        // so that a stale value cannot pass the check.
        Input.mousePosition = new Vector3(Screen.width / 2f - Screen.height / 100f, Screen.height / 2f, 0f);
        right = 0f;
        Engine.Step();
        Assert.Equal(0f, left + right);

        // The top-left corner of the screen gives full left and full up.
        Input.mousePosition = new Vector3(0f, Screen.height, 0f);
        Engine.Step();
        Assert.Equal(1f, left, 2);
        Assert.Equal(1f, up, 2);
        adapter.OnPointerExit();
        // The values are cleared before the pointer leaves, so the checks below show that the
        // stick snaps back to zero and that no direction is sent after exit.
        left = up = right = down = 0f;
        Engine.Step();
        Assert.Equal(Vector3.zero, adapter.StickTransform.position);
        Assert.Equal(0f, left + up + right + down);
    }
}
