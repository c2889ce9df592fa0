// Stands in for the Android local-notification plugin (AndroidNotificationManager, AndroidNotificationBuilder):
// it keeps what is scheduled; cancel removes it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
    private readonly List<AndroidNotificationBuilder> _scheduled = new List<AndroidNotificationBuilder>();

    /// <summary>The notifications scheduled and not cancelled, in the order they were scheduled.</summary>
    public ReadOnlyCollection<AndroidNotificationBuilder> Scheduled
    {
        get { return _scheduled.AsReadOnly(); }
    }

    public void CancelLocalNotification(int id, bool clearFromTray)
    {
        _scheduled.RemoveAll(n => n.Id == id);
        Debug.Log("Notification cancelled: " + id);
    }

    public void ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        _scheduled.Add(builder);
        Debug.Log("Notification scheduled: " + builder.Id + " \"" + builder.Title + "\" \"" + builder.Message + "\" in " + builder.DelaySeconds + " s");
    }
}

/// <summary>One local notification: id, title, message and the delay in seconds before it shows.</summary>
public class AndroidNotificationBuilder
{
    private readonly int _id;
    private readonly string _title;
    private readonly string _message;
    private readonly int _delaySeconds;

    public AndroidNotificationBuilder(int id, string title, string message, int delaySeconds)
    {
        _id = id;
        _title = title;
        _message = message;
        _delaySeconds = delaySeconds;
    }

    public int Id
    {
        get { return _id; }
    }

    public string Title
    {
        get { return _title; }
    }

    public string Message
    {
        get { return _message; }
    }

    public int DelaySeconds
    {
        get { return _delaySeconds; }
    }
}
