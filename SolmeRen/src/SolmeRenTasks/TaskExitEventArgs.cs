using System;
using System.Windows.Forms;

namespace SolmeRen.SolmeRenTasks
{
    /// <summary>
    /// Provides the <see cref="ISolmeRenTask"/> object associated with the exit event.
    /// Useful when creating handlers for tasks which may be cancelled or aborted.
    /// </summary>
    public class TaskExitEventArgs : EventArgs
    {
        private ISolmeRenTask _task;

        /// <summary>
        /// Gets the <see cref="ISolmeRenTask"/> object associated with the exit event.
        /// </summary>
        public ISolmeRenTask Task
        {
            // May be null if null was passed to the constructor.
            get { return _task; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskExitEventArgs"/> class.
        /// </summary>
        /// <param name="task">The task associated with the exit event.</param>
        public TaskExitEventArgs(ISolmeRenTask task)
        {
            _task = task;
        }
    }
}
