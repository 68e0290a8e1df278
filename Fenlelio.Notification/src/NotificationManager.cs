using System;
using System.Collections.Generic;
using System.IO;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Handles Notifications and dispatches them to callback methods.
    /// </summary>
    public class NotificationManager
    {
        /// <summary>
        /// Global/Static NotificationManager.
        /// </summary>
        private static NotificationManager s_GlobalNotificationManager;

        /// <summary>
        /// Accesses the Log Writer of the Static/Global Notification Manager.
        /// </summary>
        public static TextWriter GlobalNotificationManagerLogWriter
        {
            // Returns null rather than creating the global manager, so reading the writer has no
            // side effect.
            get { return s_GlobalNotificationManager == null ? null : s_GlobalNotificationManager.LogWriter; }
            // Creating the manager first means the writer is never assigned to a null reference;
            // the current enable state is carried over unchanged.
            set { GlobalNotificationManagerCreate(NotificationManager.GlobalNotificationManagerEnabled); s_GlobalNotificationManager.LogWriter = value; }
        }
        /// <summary>
        /// Accesses the Enable status of the Static/Global Notification Manger.
        /// </summary>
        public static Boolean GlobalNotificationManagerEnabled
        {
            // Reads as disabled until something creates the global manager.
            get { return (s_GlobalNotificationManager == null ? false : s_GlobalNotificationManager.Enabled); }
            // Setting this creates the global manager on first use, even when the value is false.
            set { GlobalNotificationManagerCreate(value); }
        }
        /// <summary>
        /// Adds a filter and callback method to the Global/Static Notification Manager.
        /// </summary>
        public static void GlobalNotificationManagerAddNotificationFilter(iNotificationFilter Filter, NotificationCallback Callback)
        {
            // Passing the current enable state ensures the manager exists without changing whether
            // it is enabled.
            GlobalNotificationManagerCreate(GlobalNotificationManagerEnabled);
            s_GlobalNotificationManager.AddNotificationFilter(Filter, Callback);
        }
        /// <summary>
        /// Adds a type filter filter and callback method to the Global/Static Notification Manager.
        /// </summary>
        public static void GlobalNotificationManagerAddNotificationFilter(System.Type NotificationType, Boolean Strict, NotificationCallback Callback)
        {
            GlobalNotificationManagerCreate(GlobalNotificationManagerEnabled);
            s_GlobalNotificationManager.AddNotificationFilter(NotificationType, Strict, Callback);
        }
        /// <summary>
        /// Makes a notification on the Global/Static Notification Manager.
        /// </summary>
        public static void GlobalNotificationManagerMakeNotification(Notification Notification)
        {
            // A disabled global manager still receives the call, but MakeNotification then only
            // clears the callback log.
            GlobalNotificationManagerCreate(NotificationManager.GlobalNotificationManagerEnabled);
            s_GlobalNotificationManager.MakeNotification(Notification);
        }
        /// <summary>
        /// Create a Global/Static Notification Manager.
        /// </summary>
        private static void GlobalNotificationManagerCreate(Boolean Enable)
        {
            // Lazy creation with no locking; concurrent first use from several threads may each
            // build a manager.
            if (s_GlobalNotificationManager == null)
            {
                s_GlobalNotificationManager = new NotificationManager();
            }

            s_GlobalNotificationManager.Enabled = Enable;
            // Reset on every call, so a name assigned through the instance does not survive the
            // next global access.
            s_GlobalNotificationManager.Name = "Global/Static Notification Manager";
        }

        /// <summary>
        /// List of Filters and corresponding callbacks.
        /// </summary>
        private List<FilterCallbackData> m_NotificationFilters = new List<FilterCallbackData>();
        /// <summary>
        /// List of filters to be removed once current notification is complete - usediff filters were removed mid-notification.
        /// </summary>
        private List<FilterCallbackData> m_NotificationFiltersToPurge = new List<FilterCallbackData>();

        /// <summary>
        /// Current Enable state of this NotificationManager object.
        /// </summary>
        private Boolean m_Enable = true;
        /// <summary>
        /// QnD way to identify application manager in a log.
        /// </summary>
        private String m_Name = "Notification Manager";

        /// <summary>
        /// Accesses the Enabled/Disabled state of this notification manager.
        /// </summary>
        public Boolean Enabled
        {
            get { return m_Enable; }
            set { m_Enable = value; }
        }
        /// <summary>
        /// Accesses the Name of the Notification Manager.
        /// </summary>
        public String Name
        {
            get { return m_Name; }
            // Null is stored as an empty string, so the log header always has a name to print.
            set { m_Name = (value == null ? String.Empty : value); }
        }

        private TextWriter m_LogWriter = null;
        /// <summary>
        /// Accesses the Log Writer.
        /// </summary>
        public TextWriter LogWriter
        {
            get { return m_LogWriter; }
            set { m_LogWriter = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public NotificationManager()
        {

        }
        /// <summary>
        /// Clears all notification filters from the notification manager.
        /// </summary>
        public void ClearNotificationFilters()
        {
            // Clearing the purge list too prevents later purges from acting on filters that are
            // already gone.
            m_NotificationFilters.Clear();
            m_NotificationFiltersToPurge.Clear();
        }
        /// <summary>
        /// Clears specific notification filters from the notification manager.
        /// </summary>
        /// <param name="TheNotificationFilter">Filter to remove.</param>
        public void ClearNotificationFilters(iNotificationFilter TheNotificationFilter)
        {
            // Filters are only marked here, not removed, so this can run from inside a callback
            // while the dispatch loop is still enumerating the list. They are dropped at the start
            // of the next MakeNotification. Every pair with the same filter is marked, and
            // reference equality is used.
            foreach (FilterCallbackData TheFilterCallbackPair in m_NotificationFilters)
            {
                if (TheFilterCallbackPair.Filter == TheNotificationFilter)
                {
                    m_NotificationFiltersToPurge.Add(TheFilterCallbackPair);
                }
            }
        }

        /// <summary>
        /// Adds a notification filter to this notification manager. Filters added later are called first, such that a
        /// filter some other notifcation source can prevent default system behaviour.
        /// </summary>
        public void AddNotificationFilter(iNotificationFilter Filter, NotificationCallback Callback)
        {
            // Inserting at the front makes the newest filter run first, so it can deny or answer a
            // request before older handlers see it.
            m_NotificationFilters.Insert(0, new FilterCallbackData(Filter, Callback));
        }
        /// <summary>
        /// Adds a type matching notification filter to this notification manager. Filters added later are called first, such that a
        /// filter some other notifcation source can prevent default system behaviour.
        /// </summary>
        /// <param name="Strict">
        /// True: type must be an exact match.
        /// False: base classes and interfaces also match.
        /// </param>
        public void AddNotificationFilter(Type NotificationType, Boolean Strict, NotificationCallback Callback)
        {
            NotificationFilterCatchType TheTypeFilter = new NotificationFilterCatchType(NotificationType, Strict);
            this.AddNotificationFilter(TheTypeFilter, Callback);
        }

        /// <summary>
        /// Dispatch a notifcation to the notification filters provided with this notification manager.
        /// </summary>
        public void MakeNotification(Notification Notification)
        {
            // Cleared before the enable check, so a notification reused across managers never
            // carries stale entries, and a disabled manager leaves it empty.
            Notification.CallbackLog.Clear();

            if (!m_Enable)
            {
                return;
            }

            // Pending removals are applied before iteration. The loop runs over a copy, so a
            // callback that adds a filter does not break it.
            PurgeFilters();

            foreach (FilterCallbackData TheFilterCallbackPair in m_NotificationFilters.ToArray())
            {
                iNotificationFilter TheFilter = TheFilterCallbackPair.Filter;
                NotificationCallback TheCallback = TheFilterCallbackPair.Callback;

                if (TheFilter.FilterCatchesNotification(Notification))
                {
                    // Logged before the callback runs, so the entry stays even if the callback
                    // throws.
                    Notification.CallbackLog.Add(TheFilterCallbackPair);
                    TheCallback(Notification);

                    // Stop is checked only after a matching callback, so a request that is already
                    // stopped still reaches the first matching filter.
                    if (Notification is iNotificationStoppable)
                    {
                        iNotificationStoppable N = (iNotificationStoppable)Notification;
                        if (N.Stop)
                        {
                            break;
                        }
                    }
                }
            }

            // log results
            LogNotificationStatus(Notification);
        }

        /// <summary>
        /// Logs a notification.
        /// </summary>
        private void LogNotificationStatus(Notification Notification)
        {
            // Logging is optional; with no writer only dispatch happens.
            if (m_LogWriter == null)
            {
                return;
            }

            m_LogWriter.WriteLine("\r\n{0}:", this.Name);
            m_LogWriter.WriteLine("  Notification Type: {0}", Notification.GetType());
            m_LogWriter.WriteLine("  Sender:            {0}", Notification.Sender == null ? "STATIC" : Notification.Sender);
            // Zero callbacks means no filter matched or the manager was disabled.
            if (Notification.CallbackCount == 0)
            {
                m_LogWriter.WriteLine("  Status:            WARNING: No filters caught notification.");
                return;
            }

            // list callbacks
            m_LogWriter.WriteLine("  Callback Log: (most recent last)\n    ---");
            foreach (FilterCallbackData FCPair in Notification.CallbackLog)
            {
                m_LogWriter.WriteLine(
                    "    {3}\n     -> {2}{0}.{1}()\n    ---",
                    FCPair.Callback.Method.DeclaringType,
                    FCPair.Callback.Method.Name,
                    FCPair.Callback.Method.IsStatic ? "STATIC " : "",
                    FCPair.Filter.GetType()
                    );
            }

            // log callback return values
            if (Notification is NotificationProceedRequest)
            {
                // Only a denied proceed request or a supplied data request gets a status line; the
                // other outcomes print just the callback list.
                NotificationProceedRequest N = (NotificationProceedRequest)Notification;

                // result (proceed request denied)
                if (!(N.AllowRequest))
                {
                    m_LogWriter.WriteLine("  Status:            PROCEED REQUEST DENIED");
                    // An empty reason prints a placeholder; a null reason fails this check and
                    // prints as blank.
                    m_LogWriter.WriteLine("  Reason:            {0}", N.RequestDenyReason != String.Empty ? N.RequestDenyReason : "No reason given.");
                    return;
                }
            }
            else if (Notification is NotificationDataRequest)
            {
                NotificationDataRequest N = (NotificationDataRequest)Notification;

                // result (data request succeeded)
                if (N.Data != null)
                {
                    m_LogWriter.WriteLine("  Status:            DATA REQUEST SUCCESS");
                    m_LogWriter.WriteLine("  DataType:          {0}", N.Data.GetType());
                    return;
                }
            }
        }

        /// <summary>
        /// Removes all filters that have been marked for removal so far.
        /// </summary>
        private void PurgeFilters()
        {
            foreach (FilterCallbackData TheFilter in m_NotificationFiltersToPurge)
            {
                // Contains guards against a pair marked twice or already removed.
                if (m_NotificationFilters.Contains(TheFilter))
                {
                    m_NotificationFilters.Remove(TheFilter);
                }
            }

            // Emptied so marks apply once and cannot remove a pair added again later.
            m_NotificationFiltersToPurge.Clear();
        }
    }
}
