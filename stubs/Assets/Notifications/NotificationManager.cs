// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications.NotificationManager):
// a notification is kept in a list, not posted to any device.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        /// <summary>
        /// Every notification booked so far, oldest first; one with an id already booked replaces
        /// it, as the device would.
        /// </summary>
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        /// <summary>
        /// Books the notification and returns its id.
        /// </summary>
        public static int SendCustom(NotificationParams notificationParams)
        {
            Scheduled.RemoveAll(p => p.Id == notificationParams.Id);
            Scheduled.Add(notificationParams);
            Debug.Log("Notification " + notificationParams.Id + " booked in " + notificationParams.Delay + ": " + notificationParams.Title);
            return notificationParams.Id;
        }
    }
}
