using System;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Interface to represent and notification filter.
    /// </summary>
    public interface iNotificationFilter
    {
        /// <summary>
        /// Returning true makes the manager invoke the paired callback.
        /// </summary>
        Boolean FilterCatchesNotification(Fenlelio.Notification.Notification Notification);
    }
}
