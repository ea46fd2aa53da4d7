// The start: what Unity does when a player runs the game: load the first scene, then pass on the player's actions read from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    // Arguments: [--prefs FILE] (kept between runs; default a fresh file in the temp folder)
    //            [--seed N] (Random's seed, default 1) [--server URL-or-port] (the server stand-in; default port 5010 on 127.0.0.1)
    //            [--start-server PORT] (start it here too).
    public static int Main(string[] args)
    {
        string prefs = null, server = null;
        int seed = 1;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--server") server = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            else if (args[i] == "--start-server")
            {
                new GameServer().Start(int.Parse(args[i + 1]), null);
                server = server ?? args[i + 1];
            }
            else { Console.Error.WriteLine("usage: Play [--prefs FILE] [--seed N] [--server URL-or-port] [--start-server PORT] < actions.txt"); return 2; }
        }
        if (prefs == null)
        {
            prefs = Path.Combine(Path.GetTempPath(), "bubblegame-play.prefs");
            File.Delete(prefs);
        }
        Game.Boot(prefs, seed);
        Game.UseServer(server ?? "5010");
        Game.Load("MainStartScene");
        Console.Write(Game.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine();
            Console.WriteLine("> " + line);
            string err;
            try { err = Game.Do(line); }
            catch (Exception e) { err = e.GetType().Name + ": " + e.Message; }
            if (err != null) Console.WriteLine("! " + err);
            Console.Write(Game.Screen());
        }
        PlayerPrefs.Save();
        return 0;
    }
}
