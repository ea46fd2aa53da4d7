/*
 * On start, schedules Android local reminders some days ahead, unless a stored preference turns
 * them off.
 */
using UnityEngine;

public class NativeNotification : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Cancels first so that starting again does not stack duplicate reminders, and switching them off cancels them.
        AndroidNotificationManager.Instance.CancelAllLocalNotifications();
        // A stored 1 under NativeNotification skips scheduling, which leaves nothing pending after
        // the cancel above.
        if (PlayerPrefs.GetInt("NativeNotification", 0) == 1)
            return;


        // Only i from 1 to 3 matches a branch, giving reminders 1, 2 and 3 days out. Each delay is
        // i times 86400, one day in seconds.
        for (int i = 1; i < 8; i++)
        {
            if (i == 1)
                AndroidNotificationManager.Instance.ScheduleLocalNotification("Witch is missing you", "Today you still not play with the Pumpkin!", i * 86400);
            else if (i == 2)
                AndroidNotificationManager.Instance.ScheduleLocalNotification("Ghost is missing you", "Today you still not play with the Ghost!", i * 86400);
            else if (i == 3)
                AndroidNotificationManager.Instance.ScheduleLocalNotification("Reaper is missing you", "Today you still not play with the Reaper!", i * 86400);
        }
        // Two further reminders, at day 10 and day 14.
        AndroidNotificationManager.Instance.ScheduleLocalNotification("Witch is missing you", "Today you still not play with the cute Witch!", 10 * 86400);
        AndroidNotificationManager.Instance.ScheduleLocalNotification("Witch is missing you", "Today you still not play with the cute Witch!", 14 * 86400);
    }
}
