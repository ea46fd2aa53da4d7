// Stand-in for Stan's Assets Android Native Google Play services: connection, leaderboards, achievements, friends.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }
public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED }

public class GooglePlayResult
{
    public bool IsSucceeded { get; private set; }
    public string Message { get; private set; }
    public GooglePlayResult(bool succeeded, string message) { IsSucceeded = succeeded; Message = message; }
}

public class GP_AchievementResult : GooglePlayResult
{
    public GP_AchievementResult(string id, bool succeeded, string message) : base(succeeded, message) { }
}

public class GooglePlayConnectionResult { }

public class GooglePlayerTemplate
{
    public string playerId, name;
    public Texture2D icon;
    public bool hasIconImage { get { return icon != null; } }
    public GooglePlayerTemplate(string playerId, string name) { this.playerId = playerId; this.name = name; }
}

public class GPAchievement
{
    public string Id, Name;
    public int CurrentSteps, TotalSteps;
    public GPAchievementState State = GPAchievementState.STATE_REVEALED;
    public GPAchievement(string id, string name, int totalSteps) { Id = id; Name = name; TotalSteps = totalSteps; }
    public GPAchievement Copy() { return (GPAchievement)MemberwiseClone(); }
}

public class GooglePlayConnection
{
    public static GooglePlayConnection Instance { get; } = new GooglePlayConnection();
    public static bool IsDestroyed { get { return false; } }
    public static GPConnectionState State { get; set; } = GPConnectionState.STATE_DISCONNECTED;
    public static event Action ActionPlayerConnected = delegate { };
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

    // Stand-in only: the player id the user signs in with (null = the user cancels sign-in; kept until changed).
    public static string SignInPlayerId;

    public void Connect()
    {
        if (State == GPConnectionState.STATE_CONNECTED || State == GPConnectionState.STATE_CONNECTING) return;
        State = GPConnectionState.STATE_CONNECTING;
        // No account picker or network call happens, and the outcome depends only on
        // SignInPlayerId, whereas Android Native opens the Google Play Games sign-in.
        Later.Run(() =>
        {
            bool ok = SignInPlayerId != null;
            if (ok)
            {
                GooglePlayManager m = GooglePlayManager.Instance;
                if (!m.players.ContainsKey(SignInPlayerId)) m.players[SignInPlayerId] = new GooglePlayerTemplate(SignInPlayerId, "");
                m.player = m.players[SignInPlayerId];
            }
            State = ok ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED;
            ActionConnectionResultReceived(new GooglePlayConnectionResult());
            if (ok) ActionPlayerConnected();
        });
    }
}

public class GooglePlayManager
{
    public static GooglePlayManager Instance { get; } = new GooglePlayManager();
    public static bool IsDestroyed { get { return false; } }
    public static event Action<GooglePlayResult> ActionAchievementsLoaded = delegate { };
    public static event Action<GP_AchievementResult> ActionAchievementUpdated = delegate { };
    public static event Action<GooglePlayResult> ActionFriendsListLoaded = delegate { };

    public GooglePlayerTemplate player;
    public List<GPAchievement> Achievements = new List<GPAchievement>();
    public List<string> friendsList = new List<string>();

    // Stand-in only, set by the host or test: the players the service knows, the signed-in player's friends
    // (ids) and the game's achievements on the service.
    public Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();
    public List<string> serviceFriends = new List<string>();
    public Dictionary<string, GPAchievement> serviceAchievements = new Dictionary<string, GPAchievement>();
    // Stand-in only, kept by the calls: best score per leaderboard id, and how often each UI was opened.
    public Dictionary<string, long> scores = new Dictionary<string, long>();
    public int leaderBoardsLoads, leaderBoardsUIShown, achievementsUIShown;

    static bool Connected { get { return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED; } }

    /// <summary>
    /// Only counts calls made while connected; Android Native fetches the leaderboards from Play
    /// Games instead.
    /// </summary>
    public void LoadLeaderBoards() { if (Connected) leaderBoardsLoads++; }
    /// <summary>
    /// Counts the call instead of opening the Play Games leaderboard screen.
    /// </summary>
    public void ShowLeaderBoardsUI() { if (Connected) leaderBoardsUIShown++; }
    public void ShowAchievementsUI() { if (Connected) achievementsUIShown++; }

    public void SubmitScoreById(string leaderboardId, long score, string scoreTag)
    {
        long best;
        // Keeps the best score in memory and ignores scoreTag; Android Native sends the score and
        // tag to Play Games.
        if (Connected && (!scores.TryGetValue(leaderboardId, out best) || score > best)) scores[leaderboardId] = score;
    }

    public void LoadAchievements()
    {
        if (!Connected) return;
        Later.Run(() =>
        {
            Achievements = new List<GPAchievement>();
            foreach (GPAchievement a in serviceAchievements.Values) Achievements.Add(a.Copy());
            ActionAchievementsLoaded(new GooglePlayResult(true, "Achievements loaded"));
        });
    }

    public GPAchievement GetAchievement(string achievementId)
    {
        return Achievements.Find(a => a.Id == achievementId);
    }

    public void SetStepsImmediate(string achievementId, int steps)
    {
        UpdateAchievement(achievementId, a =>
        {
            a.CurrentSteps = Math.Min(Math.Max(a.CurrentSteps, steps), a.TotalSteps);
            if (a.CurrentSteps == a.TotalSteps) a.State = GPAchievementState.STATE_UNLOCKED;
        });
    }

    public void UnlockAchievementById(string achievementId)
    {
        UpdateAchievement(achievementId, a => a.State = GPAchievementState.STATE_UNLOCKED);
    }

    void UpdateAchievement(string id, Action<GPAchievement> change)
    {
        if (!Connected) return;
        GPAchievement a;
        bool known = serviceAchievements.TryGetValue(id, out a);
        if (known) change(a);
        Later.Run(() => ActionAchievementUpdated(new GP_AchievementResult(id, known, known ? "Achievement updated" : "Unknown achievement")));
    }

    public void LoadFriends()
    {
        if (!Connected) return;
        Later.Run(() =>
        {
            friendsList = new List<string>(serviceFriends);
            ActionFriendsListLoaded(new GooglePlayResult(true, "Friends loaded"));
        });
    }

    public GooglePlayerTemplate GetPlayerById(string playerId)
    {
        GooglePlayerTemplate p;
        return players.TryGetValue(playerId, out p) ? p : null;
    }
}
