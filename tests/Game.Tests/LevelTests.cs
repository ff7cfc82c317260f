/*
 * Plays story levels end to end through text commands: clicks, stick moves, taps, key presses and
 * waits on simulated time. StartLevel seeds the unlock and last-played prefs and enters through
 * the world selector. Fight aims at zombies, and Touch moves one onto the hero. Assertions read
 * the hero, HUD, zombies, saved prefs, printed output and the loaded scene index.
 */
using System.IO;
using System.Linq;
using Telrolin.Plugins.Ads;
using Telrolin.Plugins.GameServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    [Fact]
    public void LevelStartsWithTheSavedHeroWeaponAndFace()
    {
        // Hero 2 shows as Ranger, and with faces unlocked face 5 gives the head sprite
        // Ranger_head5.
        PlayerPrefs.SetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 2);
        PlayerPrefs.SetInt(Constants.InGameSettings.DEFAULT_FACE_PREF, 5);
        PlayerPrefs.SetInt(Constants.MenuSettings.FACES_ARE_UNLOCKED, 1);
        StartLevel(3);
        Run("wait 0.1");
        Assert.Equal("Ranger", Hero.HeroName);
        Assert.Equal(0, Hero.CurrentWeaponNumber);
        Assert.Equal("DualPistols(Clone)", Hero.GetComponentInChildren<Weapon>().name);
        Assert.Equal("Ranger_head5", Hero.HeadSprite.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(AdsController.Instance.BannerAdIsLoaded);
        // LastPlayedLevel is zero-based, so level 3 is stored as 3 - 1 = 2.
        Assert.Equal(2, PlayerPrefs.GetInt("LastPlayedLevel"));
        Assert.True(Active<AudioSource>("BackgroundMusic").isPlaying);
        Assert.Equal(1f, Hud.HealthProgressImage.fillAmount);
        float x = Active("Background1").transform.position.x;
        // After 16 s the first background has scrolled left and scenery has spawned.
        Run("wait 16");
        Assert.True(Active("Background1").transform.position.x < x);
        Assert.True(Active("Tree(Clone)") != null || Active("House(Clone)") != null);
    }

    [Fact]
    public void MoveStickMovesTapJumpsWhenGroundedAndShootStickFires()
    {
        StartLevel(1);
        Run("wait 0.5", "stick move 1 0", "wait 0.5");
        Assert.True(Hero.transform.position.x > 2f);
        Run("stick move off", "wait 0.2");
        float x = Hero.transform.position.x, ground = Hero.transform.position.y;
        Assert.Equal(x, Hero.transform.position.x);

        // A tap lifts the grounded hero more than one unit in 0.2 s. A second tap in the air
        // lowers rather than raises his vertical velocity, and after 2 s he is back on the ground.
        Run("tap", "wait 0.2");
        float high = Hero.transform.position.y;
        Assert.True(high > ground + 1f);
        float rising = Hero.GetComponent<Rigidbody2D>().velocity.y;
        Run("tap", "wait 0.1");
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y < rising);
        Run("wait 2");
        Assert.Equal(ground, Hero.transform.position.y, 2);

        Run("stick shoot 1 0", "wait 0.55");
        PistolBullet[] bullets = Object.FindObjectsOfType<PistolBullet>();
        Assert.Equal(2, bullets.Length);
        // Shooting right for 0.55 s gives two bullets whose gap of 3.75 units equals 15 × 0.25:
        // one shot per quarter second at 15 units a second.
        Assert.Equal(15f * 0.25f, Mathf.Abs(bullets[0].transform.position.x - bullets[1].transform.position.x), 1);
        Assert.All(bullets, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.x > 0f));
    }

    [Fact]
    public void ZombiesComeFromBothSidesAndBulletsKillThemThroughTheirDeath()
    {
        StartLevel(1);
        Run("wait 8");
        Assert.Contains(Zombies, z => z.transform.position.x > 0f);
        Assert.Contains(Zombies, z => z.transform.position.x < 0f);
        // Fight stops at the first kill. The dead zombie lingers, not yet marked for destruction,
        // and is gone within 0.6 s.
        Fight(6f, 1);
        Assert.Equal(1, GlobalStats.LevelKillsCounter);
        Enemy dead = Zombies.Single(z => z.Killed);
        Assert.False(dead.MustDestroy);
        Run("wait 0.6");
        Assert.True(dead == null);
    }

    [Fact]
    public void EveryTenthKillInARowShowsTheStreakTextAndFace()
    {
        StartLevel(1);
        // With the streak at 9, the next kill is the tenth, which sets the streak text and face 4;
        // face 0 returns after 3 s.
        GlobalStats.KillstreakCounter = 9;
        Run("wait 7");
        Fight(4f, 1);
        Assert.Equal("Killstreak  10X", Hud.KillStreakText.text);
        Assert.Equal("Gunner_head4", Hero.HeadSprite.GetComponent<SpriteRenderer>().sprite.name);
        Run("wait 3");
        Assert.Equal("Gunner_head0", Hero.HeadSprite.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ZombieThatWalksPastIsRemoved()
    {
        StartLevel(1);
        Run("wait 2.1");
        Enemy first = Zombies.Single();
        // Raised to y 4 with gravity off, the hero is out of reach. The first zombie walks past
        // and is removed within 17 s, with no kill counted.
        Hero.transform.position = new Vector3(0f, 4f, 0f);
        Hero.GetComponent<Rigidbody2D>().gravityScale = 0f;
        Run("wait 17");
        Assert.True(first == null);
        Assert.Equal(0, GlobalStats.LevelKillsCounter);
    }

    [Fact]
    public void RageDoublesDamageStopsContactDamageShakesAndDrains()
    {
        StartLevel(1);
        // At 2.2 s a zombie is on the field. Rage shows its object, face 1 and its text, and moves
        // the camera off y -0.5.
        Run("wait 2.2", "click RageButton", "wait 0.05");
        Assert.True(Hero.IsInRage);
        Assert.True(Hero.RageObject.activeSelf);
        Assert.Equal("Gunner_head1", Hero.HeadSprite.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Raaaaaaaaage!!!", Hud.RageText.text);
        Assert.NotEqual(-0.5f, Camera.main.transform.position.y);
        Touch();
        Run("stick shoot -1 0", "wait 0.3");
        // While raging, a touching zombie leaves health at 100, bullets carry 20 damage and the
        // bar falls below 0.8 within about 0.35 s. One more second ends rage with the bar empty,
        // and 3 s later the bar is full again.
        Assert.Equal(100f, Hero.Health);
        Assert.All(Object.FindObjectsOfType<PistolBullet>(), b => Assert.Equal(20f, b.Damage));
        Assert.True(Hud.RageBarProgressImage.fillAmount < 0.8f);

        Run("stick shoot off", "wait 1");
        Assert.False(Hero.IsInRage);
        Assert.False(Hero.RageObject.activeSelf);
        Assert.True(Hud.RageBarProgressImage.fillAmount <= 0f);
        Run("wait 3");
        Assert.Equal(1f, Hud.RageBarProgressImage.fillAmount);
    }

    [Fact]
    public void ZombieTouchHurtsTheHeroOnceWhileHisHitFadeRuns()
    {
        StartLevel(1);
        Run("wait 2.2");
        // One touch costs 10 of 100 health and gives face 3, a fading body and a 0.9 health bar.
        // The zombie still on the hero 0.4 s later does no more damage, and after a second touch
        // and 1 s health is 80.
        Touch();
        Run("wait 0.1");
        Assert.Equal(90f, Hero.Health);
        Assert.Equal("Gunner_head3", Hero.HeadSprite.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Hero.BodySprite.GetComponent<SpriteRenderer>().color.a < 1f);
        Assert.Equal(0.9f, Hud.HealthProgressImage.fillAmount, 2);
        Run("wait 0.4");
        Assert.Equal(90f, Hero.Health);
        Touch();
        Run("wait 1");
        Assert.Equal(80f, Hero.Health);
    }

    [Fact]
    public void HealthAtZeroOpensGameOverWithKillsThenTheInterstitial()
    {
        StartLevel(1);
        Run("wait 2.2");
        GlobalStats.LevelKillsCounter = 3;
        // At 10 health one touch reaches 0. Game over sets timeScale to 0 and shows the preset
        // kill count of 3. The interstitial is printed only after a further 1.5 s.
        Hero.Health = 10f;
        Touch();
        Run("wait 0.1");
        Assert.NotNull(Active("GameOverCanvas"));
        Assert.Null(Active("InGameCanvas"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("3", Active<Text>("KillCount").text);
        Assert.DoesNotContain("Ad: interstitial shown", Output.ToString());
        Run("wait 1.5");
        Assert.Contains("Ad: interstitial shown", Output.ToString());

        // Share writes Capture.png into the data directory. Restart reloads scene 1 with kills
        // reset and time running again.
        Run("click Share");
        Assert.True(File.Exists(Path.Combine(DataDir, "Capture.png")));
        Run("click Restart", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Null(Active("GameOverCanvas"));
        Assert.Equal(0, GlobalStats.LevelKillsCounter);
        Assert.Equal(1f, Time.timeScale);
        Run("wait 2.2");
        Hero.Health = 10f;
        Touch();
        Run("wait 0.1", "click GoToMenu", "wait 0.1");
        Assert.Equal("MenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void LastZombieGoneWinsTheLevelAndUnlocksTheNext()
    {
        StartLevel(1);
        // Runs up to 40 one-second fights and stops once the level name reads complete; the win
        // canvas must not appear before that.
        for (int i = 0; i < 40 && Active("LevelNameText")?.GetComponent<Text>().text != "Level Completed!!!"; i++)
        {
            Assert.Null(Active("GameWinCanvas"));
            Fight(1f);
        }
        Assert.Equal("Level Completed!!!", Hud.LevelNameText.text);
        Run("wait 2.1");
        Assert.NotNull(Active("GameWinCanvas"));
        Assert.Equal(GlobalStats.LevelKillsCounter.ToString(), Active<Text>("KillCount").text);
        Assert.Equal("1", Active<Text>("weaponsCollected").text);
        // Unlock keys are zero-based, so key + 1 is level 2. The story leaderboard has received
        // the kill count.
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + 1));
        Assert.Contains((long)GlobalStats.LevelKillsCounter, GameServiceController.Instance.Scores[Constants.InGameSettings.LEADERBOARD_ID_STORY]);

        Run("click LoadNextLevel", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        // Back in the world selector, the Level2 button is now enabled.
        Run("key Cancel", "click Menu", "wait 1", "click Play", "click StoryMode");
        Assert.True(Active<Image>("Level2").enabled);
    }

    [Fact]
    public void PauseStopsTimeAudioAndSpawningUntilResumed()
    {
        StartLevel(1);
        // Pausing mid-shot sets timeScale to 0, hides the banner and stops the weapon sound. Five
        // paused seconds neither spawn nor move zombies.
        Run("wait 2.2", "stick shoot 1 0", "wait 0.3", "key Cancel");
        AudioSource shot = Hero.GetComponentInChildren<Weapon>().GetComponent<AudioSource>();
        Assert.NotNull(Active("PauseMenuCanvas"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(AdsController.Instance.BannerAdIsLoaded);
        Assert.False(shot.isPlaying);
        int zombies = Zombies.Length;
        Vector3 position = Zombies[0].transform.position;
        Run("wait 5");
        Assert.Equal(zombies, Zombies.Length);
        Assert.Equal(position, Zombies[0].transform.position);

        Run("click Resume");
        Assert.Null(Active("PauseMenuCanvas"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(shot.isPlaying);
        Assert.True(AdsController.Instance.BannerAdIsLoaded);
        // Restart from the pause menu reloads scene 1 with no zombies yet and time running.
        Run("click PauseButton", "click Restart", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Zombies);
    }

    [Fact]
    public void WeaponChosenInThePauseShopIsTheHerosOnResume()
    {
        PlayerPrefs.SetInt(Constants.MenuSettings.WEAPON_UNLOCKED_IN_STORE + 1, 1);
        StartLevel(1);
        Run("wait 0.5", "key Cancel", "click Shop");
        Assert.NotNull(Active(Constants.MenuSettings.SHOP_CANVAS_NAME));
        // The shop choice of slot 1 is saved, but the hero keeps weapon 0 until Resume.
        Run("click NextWeapon", "click SelectWeapon", "click BackFromShop", "wait 0.1");
        Assert.Null(Active(Constants.MenuSettings.SHOP_CANVAS_NAME));
        Assert.Equal(0, Hero.CurrentWeaponNumber);
        Run("click Resume");
        Assert.Equal(1, Hero.CurrentWeaponNumber);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF));
    }

    [Fact]
    public void FirstPlayIsTheTutorialThenTheLevelReloads()
    {
        // Each tutorial step moves on after the player's input plus a wait: tap, move, shoot,
        // rage. The joysticks and the rage button appear step by step, zombies come only after the
        // shooting step, and the hero ends at full health.
        StartLevel(1, false);
        Run("wait 0.2");
        Text tutorial = Active<Text>("TutorialText");
        Assert.Equal("Tap the screen to jump", tutorial.text);
        Assert.Null(Active("MoveJoystick"));
        Assert.Null(Active("RageButton"));
        Run("tap", "wait 3.1");
        Assert.Equal("Drag the left stick to move", tutorial.text);
        Assert.NotNull(Active("MoveJoystick"));
        Run("stick move 1 0", "wait 0.2", "stick move off", "wait 3");
        Assert.Equal("Drag the right stick to shoot", tutorial.text);
        Assert.NotNull(Active("ShootJoystick"));
        Assert.Empty(Zombies);
        Run("stick shoot 1 0", "wait 0.2", "stick shoot off", "wait 6");
        Assert.Equal("Press the rage button", tutorial.text);
        Assert.NotEmpty(Zombies);
        Run("click RageButton", "wait 12");
        Assert.Equal("Now kill them all!", tutorial.text);
        Assert.Equal(100f, Hero.Health);
        // 2.6 s after the last hint, TUTORIAL_DONE is saved and the level is back without tutorial
        // text and with the move stick.
        Run("wait 2.6");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.InGameSettings.TUTORIAL_DONE));
        Assert.Null(Active("TutorialText"));
        Assert.NotNull(Active("MoveJoystick"));
    }

    [Fact]
    public void LevelAfterTheTenthIsTheEleventh()
    {
        // StartLevel(10) clicks Level10, since (10 - 1) % 10 + 1 = 10. No enemies are counted
        // after 10 s, so the win is forced, and the next level is scene 11.
        StartLevel(10);
        Run("wait 10");
        Assert.Equal(0, Active<EnemyManager>("GameDirector").GetTotalEnemiesCounter());
        Active<GameDirector>("GameDirector").GameWon(false);
        Run("wait 0.1", "click LoadNextLevel", "wait 0.1");
        Assert.Equal(11, Application.loadedLevel);
    }
}
