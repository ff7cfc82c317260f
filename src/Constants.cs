/*
 * Holds the string keys, tags and animator parameter names, plus tuning numbers. It also holds
 * mutable static fields that any script can read or write as run-wide state. Const values are
 * copied into the code that uses them at compile time. The static bools and floats start at false
 * or 0 until something assigns them. Changing a preference key's text leaves values already saved
 * under the old key unread.
 */
using System;

/// <summary>
/// Preference keys, tags, animator parameters, tuning values and the run's shared flags.
/// </summary>
public static class Constants
{
    /// <summary>
    /// The preference keys, menu counts and the intro-movie flag.
    /// </summary>
    public static class MenuSettings
    {
        public const string AdsRemovedStr = "AdsRemoved";
        public const string FACES_ARE_UNLOCKED = "FacesAreUnlocked";
        public const string FIRST_TIME_START_PREF = "FirstTimeStart";
        public const string INTRO_VIDEO_LOADED = "IntroVideoLoaded";
        public const string LEVEL_UNLOCKED_PREF = "LevelUnlocked";
        public const string MUSIC_VOLUME_PREF = "MusicVolume";
        /// <summary>
        /// ChainSaw reads this key through PlayerPrefs.GetFloat, with 0.5 as the volume when
        /// nothing is saved.
        /// </summary>
        public const string SFX_VOLUME_PREF = "SfxVolume";
        public const string RestoredKey = "PurchasesRestored";
        public const string SELECTED_CHARACTER_PREF = "SelectedCharacter";
        /// <summary>
        /// This is the name given to the canvas that ShopCanvas.Build creates.
        /// </summary>
        public const string SHOP_CANVAS_NAME = "ShopCanvas";
        public const string WEAPON_UNLOCKED_IN_STORE = "WeaponUnlocked";

        /// <summary>
        /// With TOTAL_LEVEL_COUNT at 30, ten levels per world gives three worlds.
        /// </summary>
        public const int LEVEL_COUNT_PER_WORLD = 10;
        public const int MAIN_MENU_BUTTONS_COUNT = 5;

        /// <summary>
        /// This is run-time state, not a preference key.
        /// </summary>
        public static bool IntroMovieIsLoaded;
    }

    public static class InGameSettings
    {
        public const string BossDeadString = "BossDead";
        public const string DEFAULT_FACE_PREF = "DefaultFace";
        public const string DEFAULT_WEAPON_PREF = "DefaultWeapon";
        public const string INTRO_MOVIE_PLAYED = "IntroMoviePlayed";
        public const string TUTORIAL_DONE = "TutorialDone";
        // The shop writes the unlock under MenuSettings.WEAPON_UNLOCKED_IN_STORE; it is one key.
        public const string WEAPON_UNLOCKED_PREF = MenuSettings.WEAPON_UNLOCKED_IN_STORE;
        /// <summary>
        /// A const may only copy another const, so these leaderboard identifiers must stay
        /// constants in GPSConstants.
        /// </summary>
        public const string LEADERBOARD_ID_STORY = GPSConstants.leaderboard_story_mode_kills_count;
        public const string LEADERBOARD_ID_ARENA = GPSConstants.leaderboard_kill_count;

        /// <summary>
        /// As a const, any test of this flag is fixed when the code is compiled.
        /// </summary>
        public const bool MobileVersion = true;
        public const int TOTAL_LEVEL_COUNT = 30;
        /// <summary>
        /// Casting an enum member is a constant expression, so the index follows Weapon.WeaponType
        /// automatically.
        /// </summary>
        public const int CHAINSAW_WEAPON_INDEX = (int)Weapon.WeaponType.ChainsawWeaponType;
        public const int U_MAD_BRO_KILL_COUNT = 10;

        // Enemy waves
        public const float ENEMY_GENERATE_TIME = 2f;
        public const float ENEMY_SPEED_UP_STEP = 0.1f;
        /// <summary>
        /// The limit equals five steps: 0.5 / 0.1 = 5.
        /// </summary>
        public const float ENEMY_SPEED_UP_STEP_LIMIT = 0.5f;
        public const float ENEMIES_SPEED_UP_TIME = 10f;
        public const float ARENA_ENEMIES_RANDOMER_STEP = 30f;
        public const int ARENA_ENEMIES_MAX_INDEX = 4;
        /// <summary>
        /// The out-of-bounds margins are in world units, 12 for bullets and 15 for world objects.
        /// </summary>
        public const float BULLET_OUT_OF_BOUND_DELTA = 12f;
        public const float WORLD_OBJECT_OUT_OF_BOUND_DELTA = 15f;
        public const float IPAD_ZOMBIE_GROUND_DELTA_Y = 0.5f;

        // Bonuses
        public const int CREATE_HEALTH_BONUS_TIME = 30;
        public const int SPECIAL_BONUS_IN_ARENA_CREATE_TIME = 60;
        /// <summary>
        /// These are the two bounds used for the special bonus's random creation time.
        /// </summary>
        public const int SPECIAL_BONUS_CREATE_TIME_RAND_1 = 2;
        public const int SPECIAL_BONUS_CREATE_TIME_RAND_2 = 5;
        public const float BONUS_CREATE_Y = 2f;
        public const float BONUS_MOVE_SPEED = 1.5f;
        public const float BONUS_CHANGE_FRAME_TIME = 1f;
        public const float BONUS_HEALTH_VALUE = 30f;
        /// <summary>
        /// Enemy.Move replaces the enemy's scale with 0.5 on every axis while minimized, rather
        /// than multiplying its start scale.
        /// </summary>
        public const float CHARACTER_MINIMIZE_SCALE_CONST = 0.5f;
        public const float CHARACTER_MINIMIZE_TOTAL_TIME = 10f;
        /// <summary>
        /// The full-size scale differs by device family: 0.8 on iPad and 1 on iPhone.
        /// </summary>
        public const float IPAD_MAXIMIZE_SCALE_CONST = 0.8f;
        public const float IPHONE_MAXIMIZE_SCALE_CONST = 1f;

        // Rage, weapon and progress bars
        public const float RAGE_BAR_MINIMIZE_STEP = 0.02f;
        public const float RAGE_BAR_MAXIMIZE_DELAY = 2f;
        public const float RAGE_BULLET_DAMAGE = 50f;
        public const float WEAPON_BAR_MINIMIZE_STEP = 0.002f;
        public const float GAME_PROGRESS_BAR_UPDATE_INTERVAL = 0.5f;

        // Banner heights: phone, then iPad.
        public static readonly float[] BannerAdHeights = { 50f, 90f };

        /// <summary>
        /// These run-wide flags and the world speed are shared by every scene until reassigned.
        /// </summary>
        public static bool IsArenaModeEnabled;
        public static bool IsBossLevel;
        public static bool WeaponChangedInShop;
        public static float GameWorldSpeed;
        public static bool TUTORIAL_MODE;
        public static bool TUTORIAL_JUMP;
        public static bool TUTORIAL_LEFT_JOYSTICK;
        public static bool TUTORIAL_RIGHT_JOYSTICK;
        public static bool TUTORIAL_RAGE;
        public static bool TUTORIAL_ENEMIES_RUN;
        public static bool MORE_ENEMIES_ON_TUTORIAL;
    }

    /// <summary>
    /// Each tag must also be defined in the project's tag list, because Unity throws when an
    /// undefined tag is assigned. Prefabs assigns these to heroes, bullets, beams and enemies.
    /// </summary>
    public static class ObjectTags
    {
        public const string GROUND_TAG = "Ground";
        public const string ENEMY_TAG = "Enemy";
        public const string CHARACTER_TAG = "Character";
        public const string BULLET_TAG = "Bullet";
        public const string LASER_TAG = "Laser";
        public const string FLAME_TAG = "Flame";
        public const string CHAINSAW_TAG = "Chainsaw";
        public const string ROCKET_TAG = "Rocket";
        public const string ROCKET_BLAST_TAG = "RocketBlast";
        public const string BOSS_SHIELD_TAG = "BossShield";
    }

    /// <summary>
    /// These are animator parameter names. They must match the parameters in the animator
    /// controllers.
    /// </summary>
    public static class AnimationStrings
    {
        public const string BLOOD_ON_FACE_ANIM_TRIGGER = "bloodOnFace";
        public const string CHARACTER_GROUNDED_TRIGGER = "grounded";
        public const string CHARACTER_RUN_ANIM_TRIGGER = "speed";
    }

    public static class WebServiceParameters
    {
        public const string URL_STRING = "http://127.0.0.1:8080/stats";
        public const string AUTHORIZATION_KEY = "Authorization";
        public const string AUTHORIZATION_VALUE = "AUTHORIZATION_VALUE_PLACEHOLDER";
        /// <summary>
        /// These are the field names used when sending kill statistics.
        /// </summary>
        public const string DEVICE_ID_KEY = "device_id";
        public const string HERO_NAME_KEY = "hero_name";
        public const string LOCATION_KEY = "location";
        public const string ENEMIES_KILLED_KEY = "enemies_killed";
        public const string DOWNLOADED_XML_NAME = "zombiez_jokes.xml";

        /// <summary>The jokes file's address: the setting GAME_JOKES_URL, else this machine.</summary>
        public static string JOKES_URL
        {
            // The ?? fallback applies only when the variable is unset. A variable set to an empty
            // string is returned as it is.
            get { return Environment.GetEnvironmentVariable("GAME_JOKES_URL") ?? "http://127.0.0.1:8080/jokes.xml"; }
        }

        /// <summary>
        /// This is run-time state recording the downloaded jokes and the path where their data is
        /// kept.
        /// </summary>
        public static bool ZombiezJokesDownloaded;
        public static string ZOMBIEZ_XML_DATA_PATH;
    }
}
