using System;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Request for data.
    /// </summary>
    public class NotificationDataRequest : Notification, iNotificationStoppable
    {
        /// <summary>
        /// Data object, set by a callback.
        /// </summary>
        private Object m_Data = null;
        /// <summary>
        /// Data object, set by a callback.
        /// </summary>
        public object Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        /// <summary>
        /// Stops if data is set.
        /// </summary>
        public virtual Boolean Stop
        {
            // The first non-null value ends dispatch; a null result lets later filters try.
            get { return !(m_Data == null); }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public NotificationDataRequest(Object Sender)
            : base(Sender)
        {

        }
    }
}
