using System;

namespace Fenlelio.Notification
{
    /// <summary>
    /// Catches notifications of a given type.
    /// </summary>
    public class NotificationFilterCatchType : iNotificationFilter
    {
        /// <summary>
        /// Notification type to catch.
        /// </summary>
        private Type m_CheckType;
        /// <summary>
        /// True: type must be an exact match.
        /// False: base classes and interfaces also match.
        /// </summary>
        private Boolean m_Strict;

        /// <summary>
        /// Creates a loose filter.
        /// </summary>
        public NotificationFilterCatchType(Type CheckType)
            : this(CheckType, false)
        {

        }

        /// <summary>
        /// Creates a filter.
        /// </summary>
        /// <param name="Strict">True: type must be an exact match.
        /// False: base classes and interfaces also match.
        /// </param>
        public NotificationFilterCatchType(Type CheckType, Boolean Strict)
        {
            // CheckType is not checked for null; a null type makes matching throw.
            m_CheckType = CheckType;
            m_Strict = Strict;
        }

        public Boolean FilterCatchesNotification(Notification TheNotification)
        {
            if (m_Strict)
            {
                // Exact runtime type only, so a subclass of CheckType does not match.
                return TheNotification.GetType() == m_CheckType;
            }
            else
            {
                // Matches CheckType, its subclasses and implemented interfaces, e.g. a filter on
                // Notification catches every request.
                return m_CheckType.IsInstanceOfType(TheNotification);
            }
        }
    }
}
