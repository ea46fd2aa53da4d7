// Test base: each test boots the game as play/ does, with its own PlayerPrefs file; the engine is global, so tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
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
    protected static void Load(string scene)
    {
        Game.Load(scene);
    }

    protected static T Find<T>(string name) where T : Component
    {
        GameObject go = Game.Find(name);
        Assert.True(go != null, "nothing named " + name);
        return go.GetComponent<T>();
    }

    protected static string Text(string name) => Find<Text>(name).text;
    protected static bool Shown(string name) => Game.Find(name) != null;
    protected static void Do(string line) => Assert.Null(Game.Do(line));

    // MainPlayScene opened for the level as the map does (its guides marked seen unless asked fresh).
    protected static BubbleManager Level(int level, bool guidesSeen = true)
    {
        if (guidesSeen) for (int k = 1; k <= 20; k++) PlayerPrefs.SetInt("guide_Panel_" + k + "_edit", 1);
        Commondata.level_number = level;
        Load("MainPlayScene");
        return Find<BubbleManager>("Controller");
    }

    // play/level1.txt played line by line, from the line `from` (else the start) up to the line `until` (else the end).
    protected static void PlayLevel1(string from = null, string until = null)
    {
        foreach (string line in File.ReadAllLines(Path.Combine(Here(), "../../play/level1.txt")).SkipWhile(l => from != null && l != from).TakeWhile(l => l != until)) Do(line);
    }

    static string Here([CallerFilePath] string file = null) => Path.GetDirectoryName(file);

    // The server stand-in on a free loopback port, the game's settings pointed at it; the test stops it.
    protected static GameServer Serve(string adsFolder = null)
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        GameServer server = new GameServer();
        server.Start(port, adsFolder);
        Game.UseServer(port.ToString());
        return server;
    }

    // Frames until the condition holds (HTTP answers come from other threads), at most 10 s.
    protected static bool Wait(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end) { Engine.Frame(); Thread.Sleep(1); }
        return done();
    }

    // No script message threw while the job ran.
    protected static void NoErrors()
    {
        Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
    }
}
