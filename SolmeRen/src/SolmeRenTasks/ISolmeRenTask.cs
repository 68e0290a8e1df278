using System.Xml;

namespace SolmeRen.SolmeRenTasks
{
    public delegate void OnTaskExitEventHandler(
        object sender,
        TaskExitEventArgs e);


    /// <summary>
    /// A running unit tracked by the task manager. OnTaskExit must be raised once the task
    /// finishes, including when it fails.
    /// </summary>
    public interface ISolmeRenTask
    {
        event OnTaskExitEventHandler OnTaskExit;

        string Name { get; }

        XmlNode Node { get; }
        SolmeRenPaths Paths { get; }

        void RunTask();

                
        /// <summary>
        /// Notifies the task to show itself, if it is associated with any form.
        /// </summary>
        void ShowTask();

        /// <summary>
        /// Notifies the task to close itself, if it is associated with any form.
        /// </summary>
        void CloseTask();

        /// <summary>
        /// Enables the task manager to determine if the task holds the specified lock.
        /// </summary>
        /// <param name="lockName">The name of the lock to check if the task holds or not.</param>
        /// <returns>True if the task holds the specified lock, else false.</returns>
        bool HoldsLock(string lockName);
    }
}
