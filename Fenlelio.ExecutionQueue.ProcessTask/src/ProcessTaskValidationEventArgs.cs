namespace Fenlelio.ExecutionQueue.ProcessTask
{
    /// <summary>
    /// Event args for validation of Process task
    /// </summary>
    public class ProcessTaskValidationEventArgs : QueueTaskEventArgs
    {
        /// <summary>
        /// Stays false until a subscriber calls SetError; Execute reads it after each handler to
        /// decide whether to stop.
        /// </summary>
        private bool _taskFailure = false;


        /// <summary>
        /// Return code fromt he Windows Process execution
        /// </summary>
        public int ReturnCode
        {
            get
            {
                // Only valid once the process has exited; Execute creates these args after
                // WaitForExit, so reading here is safe in that path.
                return ((ProcessTask)Task).Process.ExitCode;
            }
        }


        internal bool TaskFailure
        {
            get
            {
                return _taskFailure;
            }
        }

        /// <summary>
        /// ctor of validation event
        /// </summary>
        /// <param name="task">ProcessTask instance on which we are validatng the output result</param>
        public ProcessTaskValidationEventArgs(ProcessTask task) : base(task)
        { }

        /// <summary>
        /// Set the error during validation into the task instance
        /// </summary>
        /// <param name="errorMessage">Error Message</param>
        public void SetError(string errorMessage)
        {
            // The message goes onto the task, while the flag marks the run as failed; one call
            // does both.
            Task.AddErrorMessage(errorMessage);
            _taskFailure = true;
        }
    }
}
