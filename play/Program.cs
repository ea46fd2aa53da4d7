// The start: what Unity does when a player runs the game: load the first scene, then pass on the player's actions read from standard input.
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;

public static class Program
{
    // Arguments: [--prefs FILE] (kept between runs; default a fresh file in the temp folder)
    //            [--seed N] (Random's seed, default 1) [--server URL-or-port] (the server stand-in; default port 5010 on 127.0.0.1)
    //            [--start-server PORT] (start it here too) [--scene NAME] (the scene to start, default MainStartScene)
    //            [--decline] (the ad, Facebook and Google Play stand-ins refuse: no fill, no video, login and sign-in cancelled).
    public static int Main(string[] args)
    {
        bool decline = args.Contains("--decline");
        args = args.Where(a => a != "--decline").ToArray();
        string prefs = null, server = null, scene = "MainStartScene";
        int seed = 1;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--server") server = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            else if (args[i] == "--scene") scene = args[i + 1];
            else if (args[i] == "--start-server")
            {
                new GameServer().Start(int.Parse(args[i + 1]), null);
                server = server ?? args[i + 1];
            }
            else { Console.Error.WriteLine("usage: Play [--prefs FILE] [--seed N] [--server URL-or-port] [--start-server PORT] [--scene NAME] [--decline] < actions.txt"); return 2; }
        }
        if (prefs == null)
        {
            prefs = Path.Combine(Path.GetTempPath(), "bubblegame-play.prefs");
            File.Delete(prefs);
        }
        Game.Boot(prefs, seed);
        Game.UseServer(server ?? "5010");
        if (!decline) Online();
        Game.Load(scene);
        Console.Write(Game.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine();
            Console.WriteLine("> " + line);
            // A rewarded video is loaded whenever the code asks, and watched to the end.
            if (!decline) Advertisement.readyAds["rewardedVideo"] = ShowResult.Finished;
            string err;
            try { err = Game.Do(line); }
            catch (Exception e) { err = e.GetType().Name + ": " + e.Message; }
            if (err != null) Console.WriteLine("! " + err);
            // The game runs on while its HTTP requests are answered (at most 10 s), as it would on a device.
            for (int w = 0; w < 1000 && CI.HttpClient.HttpClient.Pending > 0; w++) { System.Threading.Thread.Sleep(10); Engine.Frame(); }
            Console.Write(Game.Screen());
        }
        PlayerPrefs.Save();
        return 0;
    }

    // The services answer as for a player who is online and signs in: AdMob fills, Facebook logs in and posts,
    // Google Play signs in a local player who has two friends, with the game's achievements (100 steps each) on it.
    static void Online()
    {
        GoogleMobileAd.fill = true;
        FB.LoginUserId = "local-fb-user";
        FB.SharePostId = "local-post";
        GooglePlayManager gp = GooglePlayManager.Instance;
        GooglePlayConnection.SignInPlayerId = "local-player";
        gp.players["local-player"] = new GooglePlayerTemplate("local-player", "Player");
        foreach (string f in new[] { "Ann", "Bob" })
        {
            gp.players[f] = new GooglePlayerTemplate(f, f);
            gp.serviceFriends.Add(f);
        }
        for (int i = 0; i < PushUserData.googleAchievementId.Length; i++)
            gp.serviceAchievements[PushUserData.googleAchievementId[i]] = new GPAchievement(PushUserData.googleAchievementId[i], "A" + i, 100);
    }
}
