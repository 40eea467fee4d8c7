// Stand-in for Stan's Assets local notifications (UM_NotificationController, AndroidNotificationManager): keeps the scheduled list and prints each call.
using System;
using System.Collections.Generic;

public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
    public class Scheduled
    {
        public int Id;
        public string Title, Message;
        public int Seconds;
        public override string ToString() { return "#" + Id + " '" + Title + "' '" + Message + "' in " + Seconds + " s"; }
    }

    // Notifications scheduled and not cancelled (they outlive scenes, as on a device); read by the Player and tests.
    public static readonly List<Scheduled> Notifications = new List<Scheduled>();
    static int lastId;

    // The same list on the instance, for the Player's "show UM_NotificationController".
    public List<Scheduled> Pending { get { return Notifications; } }

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        Scheduled n = new Scheduled { Id = ++lastId, Title = title, Message = message, Seconds = seconds };
        Notifications.Add(n);
        Console.WriteLine("[Notifications] scheduled #" + n.Id + " '" + title + "' '" + message + "' in " + seconds + " s");
        return n.Id;
    }

    public void CancelAllLocalNotifications()
    {
        Console.WriteLine("[Notifications] cancelled all (" + Notifications.Count + ")");
        Notifications.Clear();
    }
}

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
    public event Action<int> OnNotificationIdLoaded;

    // The app here is never launched from a notification, so the id loaded is 0.
    public void LocadAppLaunchNotificationId()
    {
        Console.WriteLine("[Notifications] launch notification id 0");
        if (OnNotificationIdLoaded != null) OnNotificationIdLoaded(0);
    }
}
