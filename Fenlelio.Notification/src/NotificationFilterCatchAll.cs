/*
 * Filter that accepts every notification, so its paired callback runs on each dispatch that
 * reaches it.
 */
using System;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Catches all notifications.
    /// </summary>
    public class NotificationFilterCatchAll : Fenlelio.Notification.iNotificationFilter
    {
        public Boolean FilterCatchesNotification(Notification Notification)
        {
            // The argument is never read, so even null returns true.
            return true;
        }

    }
}
