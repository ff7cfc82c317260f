/*
 * Drives the main menu and its sub-screens: start-up movies, settings, hero select, world
 * selector, zombipedia and shop purchases. Most tests start with StartReturning and then click
 * buttons by object name. Visible combines the lookup by name with Commands.Shown. Store, ad and
 * movie calls are checked through the lines they print, and purchases through the saved prefs.
 */
using System.IO;
using System.Linq;
using Telrolin.Plugins.Ads;
using Telrolin.Plugins.IAP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Returns false when no object has that name; otherwise Commands.Shown decides.
    /// </summary>
    static bool Visible(string name)
    {
        GameObject go = Active(name);
        return go != null && Commands.Shown(go.transform);
    }

    [Fact]
    public void FirstStartPlaysBothMoviesThenOffersTheHeroSelect()
    {
        // With no prefs set, both movies play and the hero select opens with only StartGame. Level
        // 0 is unlocked and music plays at 0.5, and 1.5 s later a cross-promo event is logged.
        Game.Start();
        Run("wait 2");
        Assert.Contains("Movie plays: lmd_intro.mp4", Output.ToString());
        Assert.Contains("Movie plays: game_intro.mp4", Output.ToString());
        Assert.Null(Active("MainMenuCanvas"));
        Assert.True(Visible("StartGame"));
        Assert.False(Visible("BackFromHeroes") || Visible("SelectHero"));
        AudioSource music = Active<AudioSource>("BackgroundMusic");
        Assert.True(music.isPlaying);
        Assert.Equal(0.5f, music.volume);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + 0));
        Run("wait 1.5");
        Assert.Contains("ShowCrossPromo", Appboy.AppboyBinding.Events);

        // The second start doesn't replay game_intro: exactly one printed line names it, and the
        // main menu opens directly.
        Game.Start();
        Run("wait 2");
        Assert.Single(Output.ToString().Split('\n'), l => l.Contains("game_intro.mp4"));
        Assert.True(Visible("MainMenuCanvas"));
        Assert.Null(Active("HeroSelectCanvas"));
        float[] xs = new[] { "Play", "Settings", "Scores", "RemoveAds", "RateUs" }.Select(n => Active<RectTransform>(n).anchoredPosition.x).ToArray();
        // Five buttons sit 256 apart: 78, 78 + 256 = 334, then 590, 846 and 1102.
        Assert.Equal(new[] { 78f, 334f, 590f, 846f, 1102f }, xs);
    }

    [Fact]
    public void PlayAndSettingsToggleTheirButtonsAndHideTheShop()
    {
        StartReturning();
        // Play and Settings each show their own buttons and hide the other's buttons and the shop.
        // A second Settings click closes the sliders and brings the shop back.
        Run("click Play");
        Assert.True(Visible("StoryMode") && Visible("ArenaMode"));
        Assert.False(Visible("Shop"));
        Run("click Settings");
        Assert.True(Visible("MusicSlider"));
        Assert.False(Visible("StoryMode") || Visible("Shop"));
        Run("click Settings");
        Assert.False(Visible("MusicSlider"));
        Assert.True(Visible("Shop"));
    }

    [Fact]
    public void VolumeSlidersAreSavedAndRestored()
    {
        StartReturning();
        // Music volume reaches the audio source at once, while the sfx value is checked as a saved
        // pref; both sliders come back after the next start.
        Run("click Settings", "slide MusicSlider 0.8", "slide SfxSlider 0.3");
        Assert.Equal(0.8f, Active<AudioSource>("BackgroundMusic").volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF));

        Game.Start();
        Run("wait 2", "click Settings");
        Assert.Equal(0.8f, Active<Slider>("MusicSlider").value);
        Assert.Equal(0.3f, Active<Slider>("SfxSlider").value);
        Assert.Equal(0.8f, Active<AudioSource>("BackgroundMusic").volume);
    }

    [Fact]
    public void HeroSelectSavesTheHeroOnStartAndBackKeepsIt()
    {
        Game.Start();
        // Two NextHero clicks reach Ranger, which StartGame saves as 2.
        Run("wait 2", "click NextHero", "click NextHero");
        Assert.Equal("Ranger", Active<Text>("HeroName").text);
        Run("click StartGame");
        Assert.Equal(2, PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF));
        Assert.True(Visible("MainMenuCanvas"));

        Run("click Heroes");
        Assert.True(Visible("BackFromHeroes") && Visible("SelectHero"));
        Assert.False(Visible("StartGame"));
        // From Ranger, NextHero shows Gunner, so the list wraps. Back discards the change and the
        // pref stays 2, while Prev followed by Select saves 1.
        Run("click NextHero");
        Assert.Equal("Gunner", Active<Text>("HeroName").text);
        Run("click BackFromHeroes");
        Assert.Equal(2, PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF));
        Run("click Heroes", "click PrevHero", "click SelectHero");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF));
    }

    [Fact]
    public void StoryModeOpensTheLastPlayedWorldWithItsLocks()
    {
        // Unlock keys 0 to 13 cover levels 1 to 14, and the last played index is 13, so world 2
        // opens. Its Level4 button (index 13) is enabled and Level5 (index 14) is locked.
        for (int i = 0; i <= 13; i++) PlayerPrefs.SetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + i, 1);
        PlayerPrefs.SetInt(Constants.InGameSettings.BossDeadString + 1, 1);
        PlayerPrefs.SetInt("LastPlayedLevel", 13);
        StartReturning();
        Run("click Play", "click StoryMode");

        Assert.True(Visible("World2"));
        Assert.Null(Active("WorldLock"));
        Assert.True(Active<Image>("Level4").enabled);
        Assert.False(Active<Image>("Level5").enabled);
        Assert.False(Active("Level4").transform.Find("Lock").gameObject.activeSelf);
        Assert.True(Active("Level5").transform.Find("Lock").gameObject.activeSelf);
        Assert.True(Visible("PrevWorld") && Visible("NextWorld"));

        // World 3 is shown with its lock and without NextWorld. World 1 shows the boss movie
        // because its boss is marked dead.
        Run("click NextWorld");
        Assert.True(Visible("World3") && Visible("WorldLock"));
        Assert.False(Visible("NextWorld"));
        Run("click PrevWorld", "click PrevWorld");
        Assert.True(Visible("World1") && Visible("BossMovie"));
        Assert.Null(Active("WorldLock"));
        Run("click BackFromWorlds");
        Assert.True(Visible("MainMenuCanvas"));
    }

    [Fact]
    public void ZombipediaBrowsesEntriesAndPlaysTheShownOnesSound()
    {
        StartReturning();
        Run("click Zombipedia");
        Assert.True(Visible("Jumper"));
        // Only the shown entry exists: Troll after one Next, no Walker object, and the sound plays
        // on the shown entry. After two more Next clicks, the NextZombie button is hidden.
        Run("click NextZombie");
        Assert.True(Visible("Troll"));
        Assert.True(Visible("PrevZombie"));
        Run("click ZombieSound");
        Assert.True(Active<AudioSource>("Troll").isPlaying);
        Assert.Null(Active("Walker"));
        Run("click NextZombie", "click NextZombie");
        Assert.False(Visible("NextZombie"));
        Run("click BackFromZombipedia");
        Assert.True(Visible("MainMenuCanvas"));
        Assert.Null(Active("ZombipediaCanvas"));
    }

    [Fact]
    public void ShopShowsPricesAndAnswersPurchasesUnpaid()
    {
        StartReturning();
        Run("click Shop");
        Assert.False(Visible("Play"));
        Assert.Equal("$0.99", Active("Shotgun").transform.Find("Price").GetComponent<Text>().text);
        Assert.Equal("$2.99", Active("Chainsaw").transform.Find("Price").GetComponent<Text>().text);

        // With no paid answer, a purchase prints "not paid" and leaves the unlock and weapon prefs
        // at 0. Selecting a locked weapon keeps weapon 0.
        Run("click Shotgun");
        Assert.Contains("purchase of weapon_shotgun not paid", Output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.MenuSettings.WEAPON_UNLOCKED_IN_STORE + 1));
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF));
        Run("click NextWeapon", "click SelectWeapon");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF));
        Run("click PrevWeapon", "click DualPistols");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF));

        Run("click FacesTab");
        Assert.True(Visible("UnlockFaces"));
        Assert.False(Visible("Akm"));
        // Faces stay locked: picking Face2 and pressing UnlockFaces saves nothing.
        Run("click Face2", "click UnlockFaces");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.MenuSettings.FACES_ARE_UNLOCKED));
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_FACE_PREF));
        Run("click WeaponsTab", "click BackFromShop", "wait 0.5");
        Assert.True(Visible("Play"));
        Assert.Null(Active(Constants.MenuSettings.SHOP_CANVAS_NAME));

        // Restore sets RestoredKey. An unpaid RemoveAds ends the output with its refusal and the
        // indicator being hidden.
        Run("click Settings", "click Restore", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.MenuSettings.RestoredKey));
        Run("click Settings", "click RemoveAds");
        Assert.EndsWith("remove_ads not paid\nActivity indicator hidden", Output.ToString().Trim());
    }

    [Fact]
    public void StoreAnswersReachTheLiveShopAfterAPauseShopAndTheWorldSelector()
    {
        StartLevel(1);
        // The shop is opened twice from the pause menu and again from the menu after scene
        // changes. Each time the store's price and refusal lines still reach it.
        Run("wait 0.5", "key Cancel", "click Shop", "wait 0.5", "click BackFromShop", "wait 1", "click Shop");
        Assert.Equal("$0.99", Active("Shotgun").transform.Find("Price").GetComponent<Text>().text);
        Run("click BackFromShop", "wait 1", "click Menu", "wait 1", "click RemoveAds");
        Assert.EndsWith("remove_ads not paid\nActivity indicator hidden", Output.ToString().Trim());

        Run("click Play", "click StoryMode", "click BackFromWorlds", "click Play", "click Shop", "click Shotgun", "wait 1", "click Akm");
        Assert.EndsWith("weapon_akm not paid\nActivity indicator hidden", Output.ToString().Trim());
    }

    [Fact]
    public void UnlockedFacesCanBeChosenInTheShop()
    {
        PlayerPrefs.SetInt(Constants.MenuSettings.FACES_ARE_UNLOCKED, 1);
        StartReturning();
        Run("click Shop", "click FacesTab");
        Assert.False(Visible("UnlockFaces"));
        // With faces unlocked, Face2 is saved as face 5 and shown as the default face.
        Run("click Face2");
        Assert.Equal(5, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_FACE_PREF));
        Assert.Equal("Face2", Active<Image>("DefaultFace").sprite.name);
    }

    [Fact]
    public void PaidPurchaseUnlocksAndSelectsTheWeaponSlot()
    {
        StartReturning();
        // AnswerPaidForTests makes purchases succeed. Laser is slot 5, so it is unlocked and
        // selected with its price hidden, and picking DualPistols then Laser again leaves 5
        // selected.
        InAppsController.Instance.AnswerPaidForTests();
        Run("click Shop", "click Laser");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.MenuSettings.WEAPON_UNLOCKED_IN_STORE + 5));
        Assert.Equal(5, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF));
        Assert.False(Active("Laser").transform.Find("Price").gameObject.activeSelf);
        Run("click DualPistols", "click Laser");
        Assert.Equal(5, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF));
    }

    [Fact]
    public void RemoveAdsUnpaidKeepsAdsAndOtherButtonsReachTheirServices()
    {
        StartReturning();
        // An unpaid RemoveAds keeps the button and leaves the pref at 0. The other buttons are
        // checked by the lines their services print.
        Run("click RemoveAds");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr));
        Assert.True(Visible("RemoveAds"));
        Assert.True(Active<AudioSource>("Main Camera").isPlaying);

        Run("click Scores", "click RateUs", "click MoreApps", "click Info");
        string output = Output.ToString();
        Assert.Contains("Leaderboards:", output);
        Assert.Contains("Opens page: store page to rate the game", output);
        Assert.Contains("Opens page: more apps", output);
        Assert.Contains("Movie plays: game_intro.mp4 (CancelOnInput)", output);

        // With world 1's boss dead, BossMovie plays the world ending.
        PlayerPrefs.SetInt(Constants.InGameSettings.BossDeadString + 1, 1);
        Run("click Play", "click StoryMode", "click BossMovie");
        Assert.Contains("Movie plays: world_1_ending.mp4", Output.ToString());
    }

    [Fact]
    public void PaidRemoveAdsHidesItsButtonAndStopsAds()
    {
        StartReturning();
        InAppsController.Instance.AnswerPaidForTests();
        Run("click RemoveAds");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr));
        Assert.False(Visible("RemoveAds"));
        // Without RemoveAds, the four remaining buttons are spread 320 apart: 110, 430, 750 and
        // 1070.
        Assert.Equal(new[] { 110f, 430f, 750f, 1070f }, new[] { "Play", "Settings", "Scores", "RateUs" }.Select(n => Active<RectTransform>(n).anchoredPosition.x).ToArray());
        // Ads are removed, so a banner request loads nothing.
        AdsController.Instance.ShowBannerAd(true);
        Assert.False(AdsController.Instance.BannerAdIsLoaded);
    }

    [Fact]
    public void LevelButtonLoadsItsSceneAndALockedOneDoesNothing()
    {
        StartReturning();
        // Level2 is locked, so clicking it leaves scene 0 loaded. Level1 loads Level_1 in story
        // mode.
        Run("click Play", "click StoryMode", "click Level2");
        Assert.Equal(0, Application.loadedLevel);
        Run("click Level1");
        Assert.Equal("Level_1", Application.loadedLevelName);
        Assert.False(Constants.InGameSettings.IsArenaModeEnabled);
        Assert.NotNull(Active("GameDirector"));
    }

    [Fact]
    public void ArenaButtonLoadsTheArenaInArenaMode()
    {
        StartReturning();
        // ArenaMode loads scene 31 with the arena flag set.
        Run("click Play", "click ArenaMode");
        Assert.Equal(31, Application.loadedLevel);
        Assert.True(Constants.InGameSettings.IsArenaModeEnabled);
        Assert.NotNull(Active("GameDirector"));
    }
}
