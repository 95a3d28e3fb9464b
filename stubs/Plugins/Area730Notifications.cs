// Stand-in for the Area730 Android local notifications plug-in (namespace Area730.Notifications):
// nothing is posted; each scheduled notification is recorded in AndroidNotifications.Scheduled
// (one with the same id replaces the earlier one, as on Android) and printed, and cancelAll
// clears them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
    public class Notification
    {
        public int Id { get; private set; }
        public string Title { get; private set; }
        public string Body { get; private set; }
        public TimeSpan Delay { get; private set; }
        public string Ticker { get; private set; }
        public string LargeIcon { get; private set; }
        public string Sound { get; private set; }
        /// <summary>When it was scheduled, by the device clock.</summary>
        public DateTime ScheduledAt { get; internal set; }

        internal Notification(int id, string title, string body, TimeSpan delay, string ticker, string largeIcon, string sound)
        {
            Id = id;
            Title = title;
            Body = body;
            Delay = delay;
            Ticker = ticker;
            LargeIcon = largeIcon;
            Sound = sound;
        }

        /// <summary>When it would show: ScheduledAt plus Delay.</summary>
        public DateTime FireTime
        {
            get { return ScheduledAt + Delay; }
        }
    }

    public class NotificationBuilder
    {
        readonly int id;
        readonly string title;
        readonly string body;
        TimeSpan delay;
        string ticker;
        string largeIcon;
        string sound;

        public NotificationBuilder(int id, string title, string body)
        {
            this.id = id;
            this.title = title;
            this.body = body;
        }

        public NotificationBuilder setDelay(TimeSpan delay)
        {
            this.delay = delay;
            return this;
        }

        public NotificationBuilder setTicker(string ticker)
        {
            this.ticker = ticker;
            return this;
        }

        public NotificationBuilder setLargeIcon(string largeIcon)
        {
            this.largeIcon = largeIcon;
            return this;
        }

        public NotificationBuilder setSound(string sound)
        {
            this.sound = sound;
            return this;
        }

        public Notification build()
        {
            return new Notification(id, title, body, delay, ticker, largeIcon, sound);
        }
    }

    public static class AndroidNotifications
    {
        /// <summary>The notifications waiting to show, in the order they were scheduled.</summary>
        public static readonly List<Notification> Scheduled = new List<Notification>();

        public static void scheduleNotification(Notification notification)
        {
            Scheduled.RemoveAll(n => n.Id == notification.Id);
            notification.ScheduledAt = DateTime.Now;
            Scheduled.Add(notification);
            Debug.Log("Notifications | scheduled #" + notification.Id + " \"" + notification.Title + "\": " + notification.Body
                + " at " + notification.FireTime.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public static void cancelAll()
        {
            Debug.Log("Notifications | cancelled all (" + Scheduled.Count + ")");
            Scheduled.Clear();
        }
    }
}
