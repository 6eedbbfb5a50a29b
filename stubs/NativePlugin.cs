// Stand-in for the Android/iOS native plugin (SA.Common, notifications, sharing, popups): it keeps
// and prints what the game asks of the device, and shows, shares and schedules nothing.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Util
{
    public static class IdFactory
    {
        static int last;
        public static int NextId => ++last;
    }
}

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : new()
    {
        static T instance;
        public static T Instance => instance ??= new T();
    }
}

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
    public readonly List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();
    public void CancelAllLocalNotifications() => Scheduled.Clear();

    public void ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        Scheduled.Add(builder);
        System.Console.WriteLine($"[device] notification '{builder.Title}' in {builder.Time} s, repeating every {builder.RepeatDelay} s");
    }
}

public class AndroidNotificationBuilder
{
    public readonly int Id, Time;
    public readonly string Title, Message;
    public int RepeatDelay { get; private set; }

    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id;
        Title = title;
        Message = message;
        Time = time;
    }

    public void SetRepeatDelay(int seconds) => RepeatDelay = seconds;
}

public class SocialSharingTab : MonoBehaviour
{
    public int? SharedScore;

    public void ShareScreehshot(int score)
    {
        SharedScore = score;
        System.Console.WriteLine($"[device] share screenshot with score {score}");
    }
}

public class NativePopUpsTab : MonoBehaviour
{
    public int RateDialogs;

    public void RateDialogPopUp()
    {
        RateDialogs++;
        System.Console.WriteLine("[device] rate dialog asked for");
    }
}

public class IOSSocialUseExample : MonoBehaviour { }
