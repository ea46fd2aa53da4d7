// Stand-in for Stan's Assets Android Native / Ultimate Mobile / IOS Native helpers: notifications, +1 button, popups, share, status bar, Game Center.
using System;
using System.Collections.Generic;

public class LocalNotificationTemplate
{
    public int id;
    public string title, message;
    public int delaySeconds;
}

public class AndroidNotificationManager
{
    public static AndroidNotificationManager Instance { get; } = new AndroidNotificationManager();
    // The scheduled notifications (readable by tests).
    public List<LocalNotificationTemplate> scheduled = new List<LocalNotificationTemplate>();
    int lastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        scheduled.Add(new LocalNotificationTemplate { id = ++lastId, title = title, message = message, delaySeconds = seconds });
        return lastId;
    }

    public void CancelAllLocalNotifications() { scheduled.Clear(); }
}

public enum AN_PlusBtnSize { SIZE_STANDARD }
public enum AN_PlusBtnAnnotation { ANNOTATION_NONE }

public class AN_PlusButton
{
    public string url;
    public int x { get; private set; }
    public int y { get; private set; }
    public bool IsShowed { get; private set; } = true;
    public event Action ButtonClicked = delegate { };

    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
    {
        this.url = url;
    }

    public void SetPosition(int x, int y) { this.x = x; this.y = y; }
    public void Show() { IsShowed = true; }
    public void Hide() { IsShowed = false; }
}

public static class AN_PoupsProxy
{
    // Stand-in only: every message shown (title, message).
    public static List<string[]> messages = new List<string[]>();
    public static void showMessage(string title, string message) { messages.Add(new string[] { title, message }); }
}

public static class SA_StatusBar
{
    public static string text;
}

public static class AndroidSocialGate
{
    // Stand-in only: every share intent (caption, message, package name pattern).
    public static List<string[]> shares = new List<string[]>();
    public static void StartShareIntent(string caption, string message, string packageNamePattern)
    {
        shares.Add(new string[] { caption, message, packageNamePattern });
    }
}

public static class UM_ShareUtility
{
    // Stand-in only: every share (caption, message).
    public static List<string[]> shares = new List<string[]>();
    public static void ShareMedia(string caption, string message) { shares.Add(new string[] { caption, message }); }
}

public static class GameCenterManager
{
    // Stand-in only: every achievement progress sent (achievement id, percent).
    public static List<KeyValuePair<string, float>> submitted = new List<KeyValuePair<string, float>>();
    public static void SubmitAchievementNoCache(float percent, string achievementId)
    {
        submitted.Add(new KeyValuePair<string, float>(achievementId, percent));
    }
}
