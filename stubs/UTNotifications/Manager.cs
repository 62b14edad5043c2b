// Stand-in for UTNotifications (device local notifications): Manager keeps and prints what is scheduled and cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ScheduledNotification
    {
        public int id, intervalSeconds;
        public DateTime triggerDateTime;
        public string title, text, profile;
    }

    public class Manager
    {
        public static readonly Manager Instance = new Manager();

        public readonly Dictionary<int, ScheduledNotification> Scheduled = new Dictionary<int, ScheduledNotification>();

        /// <summary>
        /// Initialize does nothing here, and nothing is ever shown on the device. Scheduling only
        /// stores the entry under its id, replacing any earlier one with that id, and logs it.
        /// </summary>
        public void Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
        }

        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
        {
            ScheduleNotificationRepeating(triggerDateTime, 0, title, text, id, userData, notificationProfile);
        }

        public void ScheduleNotificationRepeating(DateTime firstTriggerDateTime, int intervalSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
        {
            Scheduled[id] = new ScheduledNotification { id = id, intervalSeconds = intervalSeconds, triggerDateTime = firstTriggerDateTime, title = title, text = text, profile = notificationProfile };
            Debug.Log("[Notification " + id + "] " + firstTriggerDateTime.ToString("s") + (intervalSeconds > 0 ? " every " + intervalSeconds + " s" : "") + " (" + notificationProfile + ") " + title + ": " + text);
        }

        public void CancelNotification(int id)
        {
            if (Scheduled.Remove(id))
                Debug.Log("[Notification " + id + "] cancelled");
        }
    }
}
