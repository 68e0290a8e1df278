namespace Fenlelio.Notification
{
    /// <summary>
    /// Method called when a filter catches a notification.
    /// </summary>
    public delegate void NotificationCallback(Notification Notification);
}
