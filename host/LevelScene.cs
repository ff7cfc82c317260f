// The level scenes Level_1..Level_30 (10, 20 and 30 are boss levels) and Level_31, the arena: the
// objects and fields that GameDirector, its managers, GameWorld, the canvases and the camera read.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;
using static Prefabs;

/// <summary>
/// Builds one level scene in code; Game.Start registers Level_1 through Level_ArenaLevel, and each
/// registration calls Build with its own number.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// The last level number. Game.Start loops up to it, and Waves gives it the fourth enemy mix
    /// because (31 - 1) / 10 is 3.
    /// </summary>
    public const int ArenaLevel = 31;

    /// <summary>
    /// Builds in a set order: camera and music, the world, GameDirector with its three managers,
    /// the boss extras, then the canvases. Hud writes the joysticks into director through out
    /// parameters, and the boss thrower reads director.enemyManager, so the director and its
    /// managers must exist before either runs.
    /// </summary>
    public static void Build(int level)
    {
        // Levels 10, 20 and 30 are boss levels. The arena is not, because 31 % 10 is 1.
        bool boss = level % 10 == 0;
        GameObject cameraObject = Obj("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        cameraObject.Add<Camera>();
        Audio(cameraObject, "button_tap");
        cameraObject.Add<CameraShake>().RandomLevelEndShakeCoordsLimitNumber = 0.15f;

        AudioSource music = Audio(Obj("BackgroundMusic"), "level_music", 120f);
        music.loop = true;
        music.playOnAwake = true;
        Obj("EventSystem").Add<EventSystem>();

        BuildWorld(level, boss);

        GameObject directorObject = Obj("GameDirector");
        GameDirector director = directorObject.Add<GameDirector>();
        director.characterManager = directorObject.Add<CharacterManager>();
        GameObject[] weapons = Weapons();
        // One hero prefab for each MenuScene.HeroNames entry, three in all and in the same order.
        // All of them are built from the one shared weapons array.
        director.characterManager.PrefabObjects = Enumerable.Range(0, MenuScene.HeroNames.Length).Select(i => Hero(i, weapons)).ToArray();
        director.enemyManager = directorObject.Add<EnemyManager>();
        Waves(director.enemyManager, level, boss);
        director.bonusObjectManager = directorObject.Add<BonusObjectManager>();
        director.bonusObjectManager.BonusTimer = 10f;
        director.bonusObjectManager.PrefabObjects = Bonuses();

        if (boss) BossArena(director);

        // The shop is built once and turned into a prefab that the HUD and the pause menu share.
        // All four canvases share the loading prefab below.
        GameObject shopPrefab = Engine.MakePrefab(ShopCanvas.Build());
        GameObject loadingPrefab = Loading();
        InGameCanvas hud = Hud(director, shopPrefab, loadingPrefab);
        // Unlike the shop, the HUD is not passed through Engine.MakePrefab: this field holds the
        // scene's own active canvas. The pause, game-over and win canvases are built inactive.
        director.InGameHudCanvasPrefab = hud.gameObject;
        director.PauseMenuCanvasPrefab = PauseCanvas(shopPrefab, loadingPrefab);
        director.GameOverCanvasPrefab = GameOverCanvas(loadingPrefab);
        director.GameWinCanvasPrefab = GameWinCanvas(loadingPrefab);
    }

    /// <summary>Ten to fifteen zombies a level, one every two seconds; later worlds mix in the
    /// other kinds.</summary>
    static void Waves(EnemyManager enemies, int level, bool boss)
    {
        enemies.IsBossLevel = boss;
        enemies.PrefabObjects = Enemies();
        // Integer division raises the count in steps: level 1 gives 10 + 0 = 10, level 4 gives 10
        // + 3 / 2 = 11, level 10 gives 10 + 9 / 2 = 14, and level 11 starts again at 10.
        enemies.TotalEnemyCount = 10 + (level - 1) % 10 / 2;
        // Two generate intervals per enemy, so 12 enemies give 24 times ENEMY_GENERATE_TIME.
        enemies.TotalLevelTime = enemies.TotalEnemyCount * 2f * Constants.InGameSettings.ENEMY_GENERATE_TIME;
        // Levels 1-10 give world 0, 11-20 give world 1 and 21-30 give world 2. The arena gives 3,
        // which falls to the last mix, where each of the four values appears once.
        int world = (level - 1) / 10;
        enemies.EnemiesRandomerArray = world == 0 ? new[] { 0, 0, 0, 1 } : world == 1 ? new[] { 0, 0, 1, 2 } : new[] { 0, 1, 2, 3 };
    }

    /// <summary>The boss's shield, which absorbs the hero's bullets, and a thrower of grenades; the
    /// boss itself is not among the game's classes.</summary>
    static void BossArena(GameDirector director)
    {
        GameObject shield = Sprite("BossShield", null, 6f, -1.5f);
        shield.tag = Constants.ObjectTags.BOSS_SHIELD_TAG;
        Box(shield, 0.5f, 3f, true);
        Audio(shield, "shield_hit");
        shield.Add<BossShield>();

        GameObject grenade = ZombieBullet<BossGrenade>("BossGrenade", 6f, 20f, 0.5f);
        // The grenade is made into a prefab for the thrower. The thrower starts at (7.5, 3.5) and
        // ends at x = -BULLET_OUT_OF_BOUND_DELTA at the same height. Its director and enemy
        // manager are set by hand, so this must run after Build has added the managers.
        Troll thrower = Flyer<Troll>("GrenadeThrower", Engine.MakePrefab(grenade), 3.5f);
        thrower.transform.position = new Vector3(7.5f, 3.5f, 0f);
        thrower.endPosition = new Vector2(-Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, 3.5f);
        thrower.GameDirector = director;
        thrower.EnemyManagerInst = director.enemyManager;
    }

    static void BuildWorld(int level, bool boss)
    {
        GameObject world = Obj("GameWorld");
        Sprite("Sky", world.transform);
        GameObject backgrounds = Obj("Backgrounds", world.transform);
        // Two tiles, each 20.48 units wide, are placed at x 0 and x 20.48, so they sit edge to
        // edge. On boss levels their MoveSpeed is 0.
        for (int i = 0; i < 2; i++)
        {
            WorldBackground tile = Sprite("Background" + (i + 1), backgrounds.transform, i * 20.48f, 0f).Add<WorldBackground>();
            tile.tileWidth = 20.48f;
            tile.MoveSpeed = boss ? 0f : 1f;
        }
        SmokeMove smoke = Obj("Smoke", world.transform).Add<SmokeMove>();
        smoke.MoveSpeed = 0.5f;
        smoke.ResetPosY = 5f;
        Sprite("Smoke1", smoke.transform, -4f, -2f);
        Sprite("Smoke2", smoke.transform, 5f, -1f);
        GameWorld gameWorld = world.Add<GameWorld>();
        gameWorld.MoveSpeed = 1f;
        gameWorld.WorldRandomObjects = WorldObjects();
        // Only boss levels get the escape door at (7, -2); on other levels BossEscapeDoor is left
        // unset.
        if (boss) gameWorld.BossEscapeDoor = Sprite("EscapeDoor", world.transform, 7f, -2f);
        world.Add<WorldObjectGenerator>();
        Sprite("Sun", world.transform, -6f, 3.5f);

        GameObject bounders = Obj("WorldBounders");
        // Enemies ignore the bounds layer, which Game.Start names. Only the side walls are moved
        // onto it in the loop below. New objects start on the default layer and do not take their
        // parent's layer, so the top and bottom borders fall outside the enemy/bounds rule.
        bounders.layer = LayerMask.NameToLayer("bounds");
        Box(Obj("TopBorder", bounders.transform, true, 0f, 5.5f), 20f, 1f, false);
        Box(Obj("BottomBorder", bounders.transform, true, 0f, -5.5f), 20f, 1f, false);
        foreach (float x in new[] { -9.5f, 9.5f })
            Box(Obj(x < 0 ? "LeftBorder" : "RightBorder", bounders.transform, true, x, 0f), 1f, 12f, false).gameObject.layer = bounders.layer;
        GameObject ground = Obj("Ground", null, true, 0f, -4f);
        ground.tag = Constants.ObjectTags.GROUND_TAG;
        Box(ground, 60f, 2f, false);
    }

    /// <summary>
    /// The outer object only places the bar and has no Image. The returned fill is its child, so
    /// Hud reaches the bar object through transform.parent. The fill ignores raycasts, so it takes
    /// no pointer input.
    /// </summary>
    static Image Bar(string name, Transform parent, float x, float y, bool active = true)
    {
        GameObject bar = Ui(name, parent, x, y, 200f, 20f, active);
        Image fill = Ui(name + "Fill", bar.transform, 0f, 0f, 200f, 20f).Add<Image>();
        fill.raycastTarget = false;
        return fill;
    }

    static Text StatusText(string name, Transform hud, float y)
    {
        Text text = Label(name, hud, "", 0f, y);
        // Adds an event that calls AnimationEndCallback 2 seconds into showstatus, with
        // StatusAnimatorCallback on the same object. The sound clip is named after the label, for
        // example KillStreakText_sound.
        text.gameObject.Add<Animator>().AddEvent("showstatus", "AnimationEndCallback", 2f);
        Audio(text.gameObject, name + "_sound");
        text.gameObject.Add<StatusAnimatorCallback>();
        return text;
    }

    /// <summary>
    /// A 200 by 200 parent at y -250 with an Animator, holding a child Stick whose Joystick starts
    /// disabled. Commands.Stick uses half the child's width, 100 pixels, as its drag radius.
    /// </summary>
    static GameObject Stick(string name, Transform hud, float x, out Joystick joystick)
    {
        GameObject parent = Ui(name, hud, x, -250f, 200f, 200f);
        parent.Add<Animator>();
        joystick = Ui("Stick", parent.transform, 0f, 0f, 200f, 200f).Add<Joystick>();
        joystick.enabled = false;
        return parent;
    }

    /// <summary>
    /// The HUD canvas stays active. Its bars stack at x -450, going down from y 320 in 30-pixel
    /// steps with the weapon meter hidden, and the level progress bar sits at the top centre.
    /// </summary>
    static InGameCanvas Hud(GameDirector director, GameObject shopPrefab, GameObject loadingPrefab)
    {
        GameObject canvas = Canvas("InGameCanvas");
        Transform t = canvas.transform;
        Audio(canvas, "button_tap");
        InGameCanvas hud = canvas.Add<InGameCanvas>();
        hud.ShopCanvasPrefab = shopPrefab;
        hud.loadingObjectPrefab = loadingPrefab;
        hud.HealthProgressImage = Bar("LifeBar", t, -450f, 320f);
        hud.RageBarProgressImage = Bar("RageMeter", t, -450f, 290f);
        hud.RageBarProgressImage.color = new Color(1f, 0.2f, 0.2f);
        hud.WeaponBarProgressImage = Bar("WeaponMeter", t, -450f, 260f, false);
        hud.GameProgressBarImage = Bar("LevelProgress", t, 0f, 320f);
        hud.LifeBarObject = hud.HealthProgressImage.transform.parent.gameObject;
        hud.RageMeter = hud.RageBarProgressImage.transform.parent.gameObject;
        hud.WeaponMeterObject = hud.WeaponBarProgressImage.transform.parent.gameObject;
        hud.LevelProgress = hud.GameProgressBarImage.transform.parent.gameObject;
        hud.BonusIconImg = Ui("BonusIcon", hud.WeaponMeterObject.transform, -130f, 0f, 40f, 40f).Add<Image>();
        hud.WeaponNameTextObject = Label("WeaponName", hud.WeaponMeterObject.transform, "", 200f, 0f);
        // Six icons, hud_weapon0 to hud_weapon5. The names below are the shop's weapon names
        // without their first entry.
        hud.HudBonusIconArray = Sprites("hud_weapon", 6);
        hud.WeaponNamesArray = ShopCanvas.WeaponNames.Skip(1).ToArray();

        // Both buttons call CanvasButtonCallback, and only the argument tells them apart: 0 for
        // rage, 1 for pause.
        hud.RageButton = Button("RageButton", t, hud, "CanvasButtonCallback", 0, 500f, -120f);
        hud.RageButton.gameObject.Add<Animator>();
        hud.PauseButton = Button("PauseButton", t, hud, "CanvasButtonCallback", 1, 580f, 320f).gameObject;
        hud.PauseButtonObject = hud.PauseButton;
        // The out parameters write the joysticks straight into the director, which is where
        // Commands.Stick looks for them.
        hud.MoveJoystick = Stick("MoveJoystick", t, -500f, out director.MoveJoystick);
        hud.ShootJoystick = Stick("ShootJoystick", t, 500f, out director.ShootJoystick);

        hud.KillStreakText = StatusText("KillStreakText", t, 150f);
        hud.RageText = StatusText("RageText", t, 100f);
        hud.LevelNameText = StatusText("LevelNameText", t, 50f);
        hud.textAnimObjects = new[] { hud.KillStreakText.gameObject, hud.RageText.gameObject, hud.LevelNameText.gameObject };
        hud.TrueStoryMeme = Ui("TrueStoryMeme", t, 400f, 100f, 200f, 200f);
        Image(hud.TrueStoryMeme, "true_story").raycastTarget = false;
        hud.TrueStoryMeme.Add<Animator>();
        Audio(hud.TrueStoryMeme, "true_story_sound", 1f);

        hud.TutorialTextObject = Label("TutorialText", t, "", 0f, 220f).gameObject;
        hud.TutorialTexts = new[]
        {
            "Drag the left stick to move",
            "Tap the screen to jump",
            "Drag the right stick to shoot",
            "Press the rage button",
            "Now kill them all!",
        };
        return hud;
    }

    static GameObject PauseCanvas(GameObject shopPrefab, GameObject loadingPrefab)
    {
        GameObject canvas = Canvas("PauseMenuCanvas", false);
        Audio(canvas, "button_tap");
        PauseMenu pause = canvas.Add<PauseMenu>();
        pause.ShopCanvasPrefab = shopPrefab;
        pause.loadingObjectPrefab = loadingPrefab;
        Label("PausedText", canvas.transform, "Paused", 0f, 200f);
        string[] names = { "Resume", "Restart", "Menu", "Shop" };
        string[] handlers = { "ResumeGame", "RestartGame", "GoToMenu", "GoToShop" };
        for (int i = 0; i < names.Length; i++)
        {
            // Buttons run down from y 100 in 80-pixel steps: 100, 20, -60, -140. Each gets two
            // persistent listeners, its own handler first and then ButtonClickSound.
            Button button = Button(names[i], canvas.transform, pause, handlers[i], null, 0f, 100f - i * 80f);
            Listen(button, pause, "ButtonClickSound");
        }
        return canvas;
    }

    /// <summary>The end screens' children: 0 the default canvas, then RedBc, then the iPhone 4 and
    /// the iPad canvases, each holding the kill count and the screen's buttons.</summary>
    static Transform[] EndScreen(GameObject canvas, InGameCanvas screen, string[] labels, string[] buttons)
    {
        // The returned array holds only DefaultCanvas, Iphone4Canvas and IpadCanvas, not the
        // top-level RedBc. Each of the three starts inactive, with its own background, labels
        // reading 0 and buttons.
        Transform[] children = new Transform[3];
        string[] names = { "DefaultCanvas", "Iphone4Canvas", "IpadCanvas" };
        for (int i = 0; i < 3; i++)
        {
            children[i] = Ui(names[i], canvas.transform, 0f, 0f, Screen.width, Screen.height, false).transform;
            if (i == 0) Image(Ui("RedBc", canvas.transform, 0f, 0f, Screen.width, Screen.height), "red_background").raycastTarget = false;
            Image(Ui("RedBc", children[i], 0f, 0f, Screen.width, Screen.height), "red_background").raycastTarget = false;
            for (int l = 0; l < labels.Length; l++) Label(labels[l], children[i], "0", 0f, 150f - l * 50f);
            for (int b = 0; b < buttons.Length; b++)
            {
                // Buttons sit at y -250, starting at x -300 in 200-pixel steps. Each calls the
                // method named after itself on screen, such as Restart, and then ButtonClickSound.
                // GameOver and GameWin are passed as screen, so both convert to InGameCanvas.
                Button button = Button(buttons[b], children[i], screen, buttons[b], null, -300f + b * 200f, -250f);
                Listen(button, screen, "ButtonClickSound");
            }
        }
        return children;
    }

    static GameObject GameOverCanvas(GameObject loadingPrefab)
    {
        GameObject canvas = Canvas("GameOverCanvas", false);
        Audio(canvas, "game_over", 2f);
        Audio(canvas, "button_tap");
        GameOver gameOver = canvas.Add<GameOver>();
        gameOver.loadingObjectPrefab = loadingPrefab;
        Transform[] screens = EndScreen(canvas, gameOver, new[] { "KillCount" }, new[] { "Restart", "GoToMenu", "Share" });
        // Only the DefaultCanvas copy of KillCount is wired here; the iPhone 4 and iPad copies are
        // built but not referenced.
        gameOver.ZombiesKilledTextObject = screens[0].Find("KillCount").gameObject;
        return canvas;
    }

    static GameObject GameWinCanvas(GameObject loadingPrefab)
    {
        GameObject canvas = Canvas("GameWinCanvas", false);
        Audio(canvas, "button_tap");
        GameWin gameWin = canvas.Add<GameWin>();
        gameWin.loadingObjectPrefab = loadingPrefab;
        Transform[] screens = EndScreen(canvas, gameWin, new[] { "KillCount", "weaponsCollected", "HealsUsed", "rageUsed" }, new[] { "LoadNextLevel", "Restart", "GoToMenu", "Share" });
        // As in GameOverCanvas, every label and the next-level button come from the DefaultCanvas
        // child.
        gameWin.ZombiesKilledTextLabel = screens[0].Find("KillCount").GetComponent<Text>();
        gameWin.WeaponsCollectedTextLabel = screens[0].Find("weaponsCollected").GetComponent<Text>();
        gameWin.HealsUsedTextLabel = screens[0].Find("HealsUsed").GetComponent<Text>();
        gameWin.RagesUsedTextLabel = screens[0].Find("rageUsed").GetComponent<Text>();
        gameWin.LoadNextLevelButton = screens[0].Find("LoadNextLevel").gameObject;
        return canvas;
    }
}
