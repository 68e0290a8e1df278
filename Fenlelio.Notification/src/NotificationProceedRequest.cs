using System;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Request to go ahead; any callback can deny it, and denial stops dispatch to the remaining
    /// filters.
    /// </summary>
    public class NotificationProceedRequest : Notification, iNotificationStoppable
    {
        public NotificationProceedRequest(Object Sender)
            : base(Sender)
        {

        }

        /// <summary>
        /// Cause of proceed deny.
        /// </summary>
        private String m_RequestDenyReason = String.Empty;
        /// <summary>
        /// Cause of proceed deny.
        /// </summary>
        public String RequestDenyReason
        {
            get { return m_RequestDenyReason; }
            // Null is accepted; the manager's log compares this with String.Empty only.
            set { m_RequestDenyReason = value; }
        }

        /// <summary>
        /// Determines if proceed is allowed.
        /// </summary>
        private Boolean m_AllowRequest = true;
        /// <summary>
        /// Determines if proceed is allowed.
        /// </summary>
        public Boolean AllowRequest
        {
            get { return m_AllowRequest; }
            // Starts true, so a request that no filter catches is allowed.
            set { m_AllowRequest = value; }
        }

        public virtual Boolean Stop
        {
            // Once any callback denies the request, the manager stops before the next filter.
            get { return !(m_AllowRequest); }
        }

    }
}
