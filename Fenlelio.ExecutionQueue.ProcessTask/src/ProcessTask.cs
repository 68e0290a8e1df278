using System;
using System.Linq;
using System.Diagnostics;

namespace Fenlelio.ExecutionQueue.ProcessTask
{
    /// <summary>
    /// QueueTask derived from windows system Process
    /// </summary>
    public class ProcessTask : QueueTask
    {
        /// <summary>
        /// Process Validation Event Handler
        /// </summary>
        /// <param name="sender">Object which fired the event.Normally the ProcessTask is instance on which validation is called</param>
        /// <param name="e">ProcessTaskValidationEventArgs</param>
        public delegate void ValidationHandler(object sender, ProcessTaskValidationEventArgs e);

        private System.Diagnostics.Process _process;

        /// <summary>
        /// Event method for checking error and output from command line
        /// </summary>
        public event ValidationHandler ValidateOnTaskCompletion;

        /// <summary>
        /// Process
        /// </summary>
        public Process Process
        {
            get
            {
                return _process;
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="taskName">Name of the Process task</param>
        /// <param name="taskDescription">Description of Process task</param>
        /// <param name="applicationName">Name of the Process</param>
        public ProcessTask(string taskName,
                            string taskDescription,
                            string applicationName) : base(taskName, taskDescription)
        {
            // No arguments or working folder are set, so the process starts with its default
            // working directory.
            ProcessStartInfo processStartInfo = new ProcessStartInfo(applicationName);
            _process = new Process();
            _process.StartInfo = processStartInfo;
            // Lets the Process raise Exited when it ends, for anyone listening on Process.
            _process.EnableRaisingEvents = true;
        }


        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="taskName">Name of the Process task</param>
        /// <param name="taskDescription">Description of Process task</param>
        /// <param name="applicationName">Name of the Process</param>
        /// <param name="arguments">Arguments</param>
        public ProcessTask(string taskName,
                            string taskDescription,
                            string applicationName,
                            string arguments) : base(taskName, taskDescription)
        {
            ProcessStartInfo processStartInfo = new ProcessStartInfo(applicationName, arguments);
            _process = new Process();
            _process.StartInfo = processStartInfo;
            _process.EnableRaisingEvents = true;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="taskName">Name of the Process task</param>
        /// <param name="taskDescription">Description of Process task</param>
        /// <param name="applicationName">Name of the Process</param>
        /// <param name="arguments">Arguments</param>
        /// <param name="workingFolder">Working folder on which process would be created</param>
        public ProcessTask(string taskName,
                            string taskDescription,
                            string applicationName,
                            string arguments,
                            string workingFolder) : base(taskName, taskDescription)
        {
            ProcessStartInfo processStartInfo = new ProcessStartInfo(applicationName, arguments);
            processStartInfo.WorkingDirectory = workingFolder;
            _process = new Process();
            _process.StartInfo = processStartInfo;
            _process.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Common method to execute queued task
        /// </summary>
        /// <returns>Result of executed task</returns>
        protected override eQueueTaskSuccessState Execute()
        {
            // Starts as Failure so that a failed Start returns Failure without further
            // assignment.
            eQueueTaskSuccessState oQeuedTaskState = eQueueTaskSuccessState.Failure;
            try
            {
                // Start returns false when no new process was started, for example when an
                // existing one was reused; the task then stays Failure.
                if (_process.Start())
                {
                    // Blocks the queue worker until the child ends; there is no timeout.
                    _process.WaitForExit();
                    oQeuedTaskState = eQueueTaskSuccessState.Success;
                    // With subscribers the exit code is not checked here; a nonzero code counts as
                    // success unless a handler calls SetError.
                    if (ValidateOnTaskCompletion != null)
                    {
                        ProcessTaskValidationEventArgs args = new ProcessTaskValidationEventArgs(this);
                        // Handlers run one by one so that the first SetError stops the rest; the
                        // shared args keep the failure flag across handlers.
                        foreach (ValidationHandler handler in ValidateOnTaskCompletion.GetInvocationList())
                        {
                            handler.DynamicInvoke(this, args);
                            if (args.TaskFailure)
                            {
                                oQeuedTaskState = eQueueTaskSuccessState.Failure;
                                break;
                            }
                        }
                    }
                    else if (_process.ExitCode != 0)
                    {
                        // Appends so earlier messages on the task are kept, e.g. exit code 2 adds
                        // "Return code was 2.".
                        _errorMessage += string.Format("Return code was {0}.", _process.ExitCode);
                        oQeuedTaskState = eQueueTaskSuccessState.Failure;
                    }
                }
            }
            catch (Exception e)
            {
                // Replaces any earlier message with the exception text; the task is reported as
                // Failure.
                _errorMessage = e.Message;
                oQeuedTaskState = eQueueTaskSuccessState.Failure;
            }
            return oQeuedTaskState;
        }
    }
}
