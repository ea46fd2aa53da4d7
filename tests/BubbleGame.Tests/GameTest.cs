// Test base: each test boots the game as play/ does, with its own PlayerPrefs file; the engine is global, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "bubblegame-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    protected GameTest()
    {
        Game.Boot(prefs);
        Game.UseServer("5010"); // as play/ does: the game's servers on this machine, never the address the code names
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        PlayerPrefs.path = null;
        File.Delete(prefs);
    }

    // The scene loaded as the player reaches it, after its objects have started.
    protected void Load(string scene)
    {
        Game.Load(scene);
    }

    protected static T Find<T>(string name) where T : Component
    {
        GameObject go = Game.Find(name);
        Assert.True(go != null, "nothing named " + name);
        return go.GetComponent<T>();
    }

    // No script message threw while the job ran.
    protected static void NoErrors()
    {
        Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
    }
}
