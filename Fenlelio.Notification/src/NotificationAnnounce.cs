using System;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Notification to announce that something has been done.
    /// </summary>
    public class NotificationAnnounce : Notification
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public NotificationAnnounce(Object Sender)
            : base(Sender)
        {

        }
    }
}
