// MenuScene, build index 0: the objects and fields that MainMenu, ShopMenu, ServerActions,
// SpritesAnimator and the store items read, each button wired to the handler its name says.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Build;

/// <summary>
/// Builds MenuScene. Game.Start registers it before the levels and then loads index 0, so this is
/// the scene the game opens on.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Order matters: LevelScene builds one hero prefab per entry, and the hero-select images
    /// follow the same order.
    /// </summary>
    public static readonly string[] HeroNames = { "Gunner", "Brawler", "Ranger" };
    /// <summary>
    /// heroZombieIndices and the zombie_sound_ clips index into this array: 0 is Walker, 2 is
    /// Troll, 3 is Shoop.
    /// </summary>
    public static readonly string[] ZombieNames = { "Walker", "Jumper", "Troll", "Shoop", "Boss" };

    /// <summary>
    /// MainMenu lives on the camera object. The sub-builders fill the menu fields that the rest of
    /// Build reads, so the settings restore button can only be added after BuildMainMenu has
    /// created settingSlidersParent.
    /// </summary>
    public static void Build()
    {
        GameObject cameraObject = Obj("Main Camera", null, true, 0f, 0f);
        cameraObject.tag = "MainCamera";
        cameraObject.Add<Camera>();
        Audio(cameraObject, "button_tap");
        cameraObject.Add<Blur>().enabled = false;
        MainMenu menu = cameraObject.Add<MainMenu>();
        // A new clip object, separate from the one on the camera's AudioSource.
        menu.buttonTapClip = new AudioClip("button_tap", 0.3f);

        AudioSource music = Audio(Obj("BackgroundMusic"), "menu_music", 120f);
        music.loop = true;
        menu.backgroundMusic = music;
        menu.EventSystemObject = Obj("EventSystem");
        menu.EventSystemObject.Add<EventSystem>();
        Obj("ServerActions").Add<ServerActions>();

        BuildMainMenu(menu);
        BuildHeroSelect(menu);
        BuildWorldSelector(menu);
        BuildZombipedia(menu);

        menu.infoCanvas = Canvas("InfoCanvas", false);
        Button("BackFromInfo", menu.infoCanvas.transform, menu, "OnBackFromInfo");
        menu.loadingObject = Canvas("Loading", false);
        Label("LoadingText", menu.loadingObject.transform, "Loading...");

        // Here the shop canvas is a live scene object; LevelScene turns the same build into a
        // prefab instead.
        menu.shopCanvas = ShopCanvas.Build();
        menu.shopMenu = menu.shopCanvas.GetComponent<ShopMenu>();
        // The shop hides its own restore button whenever it opens; the settings offer restore.
        Button("Restore", menu.settingSlidersParent.transform, menu.shopMenu, "OnRestorePurchases", null, 250f, 0f);
    }

    /// <summary>
    /// Every menu button gets its own handler and then ButtonTapPlay, in that order.
    /// </summary>
    static Button MenuButton(string name, Transform parent, MainMenu menu, string method, object argument = null, float x = 0f, float y = 0f, bool active = true)
    {
        Button button = Button(name, parent, menu, method, argument, x, y, active);
        Listen(button, menu, "ButtonTapPlay");
        return button;
    }

    static void BuildMainMenu(MainMenu menu)
    {
        GameObject canvas = Canvas("MainMenuCanvas", false);
        Transform t = canvas.transform;
        menu.mainMenuCanvas = canvas;
        // No parent, so this is a root object outside every canvas. It is sized and centred like
        // Canvas but has no Canvas component.
        menu.blackBackground = Ui("BlackBackground", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        Image(menu.blackBackground).color = Color.black;

        GameObject title = Ui("Title", t, 0f, 250f, 400f, 100f);
        Image(title, "title0");
        // Cycles title0 to title3 at 8 frames a second, looping with a 2-second loop delay; the
        // Image starts on title0.
        SpritesAnimator animator = title.Add<SpritesAnimator>();
        animator.imagesToAnimate = Sprites("title", 4);
        animator.loopMode = true;
        animator.targetFps = 8;
        animator.loopDelay = 2f;

        string[] names = { "Play", "Settings", "Scores", "RemoveAds", "RateUs" };
        string[] handlers = { "OnPlayGame", "OnSettings", "OnScores", "OnRemoveAd", "OnRateUs" };
        // MainMenu spreads these from the canvas's left edge.
        Transform row = Ui("MainButtons", t, -Screen.width / 2f, -250f, 0f, 0f).transform;
        // The array keeps the order Play, Settings, Scores, RemoveAds, RateUs. The cast holds
        // because Ui adds a RectTransform, and every button starts at the row's origin.
        menu.mainMenuButtons = names.Select((n, i) => (RectTransform)MenuButton(n, row, menu, handlers[i]).transform).ToArray();

        menu.playSubButtons = new[]
        {
            MenuButton("StoryMode", t, menu, "OnStoryMode", null, -100f, -150f, false).gameObject,
            MenuButton("ArenaMode", t, menu, "OnArenaMode", null, 100f, -150f, false).gameObject,
        };
        menu.settingSlidersParent = Ui("SettingsSliders", t, 0f, -150f, 400f, 100f, false);
        menu.MusicSlider = Slider("MusicSlider", menu.settingSlidersParent.transform, menu, "OnMusicValueChanged", 0f, 20f);
        menu.SfxSlider = Slider("SfxSlider", menu.settingSlidersParent.transform, menu, "OnSfxValueChanged", 0f, -20f);
        menu.shopButton = MenuButton("Shop", t, menu, "OnShop", null, 500f, -150f).gameObject;
        // false is not null, so Listen takes the argument overload and ShowCharacterSelect
        // receives false.
        MenuButton("Heroes", t, menu, "ShowCharacterSelect", false, -500f, -150f);
        MenuButton("Zombipedia", t, menu, "OnZombipedia", null, -500f, 250f);
        MenuButton("MoreApps", t, menu, "OnShowMores", null, 500f, 250f);
        MenuButton("Info", t, menu, "OnShowInfo", null, 500f, 150f);
    }

    static void BuildHeroSelect(MainMenu menu)
    {
        GameObject canvas = Canvas("HeroSelectCanvas", false);
        Transform t = canvas.transform;
        menu.selectCharCanvas = canvas;
        menu.charactersParent = Ui("Heroes", t, 0f, 50f, 300f, 300f).transform;
        // The hero images are stacked in one spot, and only the first starts active.
        for (int i = 0; i < HeroNames.Length; i++) Image(Ui(HeroNames[i], menu.charactersParent, 0f, 0f, 300f, 300f, i == 0), HeroNames[i]);
        menu.characterNameLbl = Label("HeroName", t, HeroNames[0], 0f, -150f);
        MenuButton("PrevHero", t, menu, "OnPrevChar", null, -300f, 50f);
        MenuButton("NextHero", t, menu, "OnNextChar", null, 300f, 50f);
        // StartGame and SelectHero both call OnSelectStart.
        menu.selectBtns = new[]
        {
            MenuButton("BackFromHeroes", t, menu, "OnBackFromCharSelect", null, -300f, -250f).gameObject,
            MenuButton("StartGame", t, menu, "OnSelectStart", null, 0f, -250f).gameObject,
            MenuButton("SelectHero", t, menu, "OnSelectStart", null, 300f, -250f).gameObject,
        };
    }

    /// <summary>Three worlds of 14 children: 0-1 decor, 2 the lock overlay (off in World 1), 3-12 the
    /// level buttons Level1..Level10 with a lock child, 13 the boss-dead mark that plays the world's
    /// ending movie.</summary>
    static void BuildWorldSelector(MainMenu menu)
    {
        GameObject canvas = Canvas("WorldSelectorCanvas", false);
        Transform t = canvas.transform;
        menu.worldSelectorCanvas = canvas;
        menu.worldSelectionBtns = new[]
        {
            MenuButton("PrevWorld", t, menu, "OnPreviousWorld", null, -550f, 0f).gameObject,
            MenuButton("NextWorld", t, menu, "OnNextWorld", null, 550f, 0f).gameObject,
        };
        MenuButton("BackFromWorlds", t, menu, "OnBackFromWorldSelector", null, -550f, -300f);
        menu.worldParents = new GameObject[3];
        for (int w = 0; w < 3; w++)
        {
            GameObject world = Ui("World" + (w + 1), t, 0f, 0f, 1000f, 600f);
            menu.worldParents[w] = world;
            Image(Ui("Background", world.transform, 0f, 0f, 1000f, 600f), "world" + (w + 1)).raycastTarget = false;
            Label("WorldName", world.transform, "World " + (w + 1), 0f, 260f);
            Image(Ui("WorldLock", world.transform, 0f, 0f, 1000f, 600f), "world_lock").gameObject.SetActive(w > 0);
            for (int level = 1; level <= Constants.MenuSettings.LEVEL_COUNT_PER_WORLD; level++)
            {
                // Five buttons per row from x -400 in 200-pixel steps, the first five at y 100 and
                // the rest at y -100. For example, Level7 gives 6 % 5 = 1, which places it at x
                // -200, y -100.
                Button button = MenuButton("Level" + level, world.transform, menu, "OnLoadLevel", null, -400f + ((level - 1) % 5) * 200f, level <= 5 ? 100f : -100f);
                Image(Ui("Lock", button.transform, 0f, 0f, 40f, 40f), "lock");
            }
            // The world's number, 1 to 3, is stored as the persistent argument to PlayBossVideo.
            MenuButton("BossMovie", world.transform, menu, "PlayBossVideo", w + 1, 0f, -250f);
        }
    }

    static void BuildZombipedia(MainMenu menu)
    {
        GameObject canvas = Canvas("ZombipediaCanvas", false);
        Transform t = canvas.transform;
        menu.zombipediaCanvas = canvas;
        menu.zpHeroImgsParent = Ui("Zombies", t, 0f, 0f, 400f, 400f).transform;
        for (int i = 0; i < ZombieNames.Length; i++)
        {
            // Entries are stacked in one spot with only Walker active, and each gets its own
            // zombie_sound_ clip numbered by index.
            GameObject entry = Ui(ZombieNames[i], menu.zpHeroImgsParent, 0f, 0f, 400f, 400f, i == 0);
            Image(entry, "zombipedia_" + ZombieNames[i]);
            Audio(entry, "zombie_sound_" + i, 1f);
        }
        // The entry each hero's zombipedia opens on: its look-alike zombie.
        menu.heroZombieIndices = new[] { 0, 2, 3 };
        // PrevZombie starts inactive and NextZombie starts active.
        menu.ZombiePediaNavigateArrows = new[]
        {
            MenuButton("PrevZombie", t, menu, "OnZombipediaPrev", null, -300f, 0f, false).gameObject,
            MenuButton("NextZombie", t, menu, "OnZombipediaNext", null, 300f, 0f).gameObject,
        };
        MenuButton("ZombieSound", t, menu, "OnZombipediaSound", null, 0f, -250f);
        MenuButton("BackFromZombipedia", t, menu, "OnBackFromZombipedia", null, -550f, -300f);
    }
}
