namespace Fenlelio.Notification
{
    /// <summary>
    /// Class to hold callback and filter.
    /// </summary>
    public class FilterCallbackData
    {
        /// <summary>
        /// Associated callback.
        /// </summary>
        private NotificationCallback m_Callback;
        /// <summary>
        /// Associated callback.
        /// </summary>
        public NotificationCallback Callback
        {
            // Read-only after construction, so a log entry always names the pair that ran.
            get { return m_Callback; }
        }

        /// <summary>
        /// Associated filter.
        /// </summary>
        private iNotificationFilter m_Filter;
        /// <summary>
        /// Associated filter.
        /// </summary>
        public iNotificationFilter Filter
        {
            get { return m_Filter; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FilterCallbackData(iNotificationFilter Filter, NotificationCallback Callback)
        {
            // Neither argument is checked; a null filter or callback fails only during dispatch.
            m_Callback = Callback;
            m_Filter = Filter;
        }
    }
}
