using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own GAME_DATA_DIR, a fresh engine, seeded randomness and the
/// program's printed output; it fails on any script exception.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_JOKES_URL", "http://127.0.0.1:9/jokes.xml");
        Console.SetOut(Output);
        Engine.Reset();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.Errors);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Directory.Delete(DataDir, true);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    /// <summary>A start after the first: intro seen, hero chosen, tutorial done.</summary>
    protected static void StartReturning(bool tutorialDone = true)
    {
        PlayerPrefs.SetInt(Constants.MenuSettings.FIRST_TIME_START_PREF, 1);
        PlayerPrefs.SetInt(Constants.InGameSettings.INTRO_MOVIE_PLAYED, 1);
        PlayerPrefs.SetInt(Constants.InGameSettings.TUTORIAL_DONE, tutorialDone ? 1 : 0);
        Game.Start();
        Run("wait 1");
    }

    protected static GameObject Active(string name)
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    protected static T Active<T>(string name) where T : Component { return Active(name)?.GetComponent<T>(); }

    protected static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

    /// <summary>Enters a story level from the world selector, as the player does.</summary>
    protected static void StartLevel(int level, bool tutorialDone = true)
    {
        PlayerPrefs.SetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + (level - 1), 1);
        PlayerPrefs.SetInt("LastPlayedLevel", level - 1);
        StartReturning(tutorialDone);
        Run("click Play", "click StoryMode", "click Level" + ((level - 1) % 10 + 1), "wait 0.1");
        Assert.Equal(level, Application.loadedLevel);
    }

    protected static MainCharacter Hero { get { return Object.FindObjectsOfType<MainCharacter>().Single(); } }
    protected static InGameCanvas Hud { get { return Active<InGameCanvas>("InGameCanvas"); } }
    protected static Enemy[] Zombies { get { return Object.FindObjectsOfType<Enemy>(); } }

    /// <summary>Aims the shoot stick at the nearest living zombie every quarter second.</summary>
    protected static void Fight(float seconds, int untilKills = int.MaxValue)
    {
        for (float t = 0f; t < seconds && GlobalStats.LevelKillsCounter < untilKills; t += 0.25f)
        {
            Enemy target = Zombies.Where(z => !z.Killed).OrderBy(z => Mathf.Abs(z.transform.position.x - Hero.transform.position.x)).FirstOrDefault();
            Run(target == null ? "stick shoot off" : "stick shoot " + (target.transform.position.x < Hero.transform.position.x ? "-1" : "1") + " 0", "wait 0.25");
        }
        Run("stick shoot off");
    }

    /// <summary>Puts the oldest zombie on the hero, as if it had walked up to him.</summary>
    protected static Enemy Touch()
    {
        Enemy zombie = Zombies.First();
        zombie.transform.position = new Vector3(Hero.transform.position.x, zombie.transform.position.y, 0f);
        return zombie;
    }
}
