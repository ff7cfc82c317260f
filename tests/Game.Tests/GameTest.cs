using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own GAME_DATA_DIR and a fresh engine; it fails on any script exception.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_JOKES_URL", "http://127.0.0.1:9/jokes.xml");
        Engine.Reset();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Directory.Delete(DataDir, true);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    protected static GameObject Active(string name)
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    protected static T Active<T>(string name) where T : Component { return Active(name)?.GetComponent<T>(); }
}
