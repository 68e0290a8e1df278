using System;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Marker interface for notifications that allow
    /// notifications down the callstack to be supressed
    /// in some form or another.
    /// </summary>
    public interface iNotificationStoppable
    {
        /// <summary>
        /// Read after each matching callback; true ends the dispatch.
        /// </summary>
        Boolean Stop { get; }
    }
}
