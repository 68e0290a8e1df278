using System;
using System.Collections.Generic;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Base Notification type
    /// </summary>
    public abstract class Notification
    {
        /// <summary>
        /// Sender of this notification.
        /// </summary>
        private Object m_Sender;
        /// <summary>
        /// Sender of this notification.
        /// </summary>
        public Object Sender
        {
            // May be null, which the manager logs as a static sender.
            get { return m_Sender; }
        }

        /// <summary>
        /// Record of which callbacks and filters caught this notification.
        /// </summary>
        private List<FilterCallbackData> m_CallbackLog = new List<FilterCallbackData>();
        /// <summary>
        /// Record of which callbacks and filters caught this notification.
        /// </summary>
        public List<FilterCallbackData> CallbackLog
        {
            // The list is shared, not copied; the manager clears and refills it on each dispatch,
            // so it reflects only the last one.
            get { return m_CallbackLog; }
        }
        /// <summary>
        /// Returns how many callbacks caught this event.
        /// </summary>
        public Int32 CallbackCount
        {
            get { return m_CallbackLog.Count; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Notification(Object Sender)
        {
            m_Sender = Sender;
        }
    }
}
