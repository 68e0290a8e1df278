using System.Xml;


namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    /// <summary>
    /// An internal task is one which is run within the program.
    /// </summary>
    class RunInternalTask : BaseTask, ISolmeRenTask
    {
        #region public types
        /// <summary>
        /// Returns a bool, but the result is discarded when the delegate is raised in ShowTask.
        /// </summary>
        public delegate bool OnShowTaskEventHandler();
        #endregion


        #region private methods and properties
        private InternalTaskMethod _internalTask;
        #endregion

        #region event handlers

        public event OnTaskExitEventHandler OnTaskExit;
        private event OnShowTaskEventHandler OnShowTask;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RunInternalTask"/> class.
        /// </summary>
        /// <param name="taskPaneItem">The task pane item.</param>
        /// <param name="solmeRenPaths">The cyteno manager paths.</param>
        /// <param name="node">The node.</param>
        public RunInternalTask(InternalTaskNode taskPaneItem, SolmeRenPaths solmeRenPaths, XmlNode node)
            : base(node, solmeRenPaths, taskPaneItem)
        {
            // InternalTask may be null, in which case RunTask does nothing and never signals exit.
            _internalTask = taskPaneItem.InternalTask;
        }
        #endregion

        #region ISolmeRenTask Members

        public void RunTask()
        {
            if (_internalTask != null)
            {
                // The handler must call NotifyTaskExit itself, as the export methods do in
                // finally. If it does not, the task never reports completion.
                _internalTask.Method(this, this.Node);
            }
        }

        public void ShowTask()
        {
            if (OnShowTask != null)
            {
                OnShowTask();
            }
        }

        /// <summary>
        /// Raised synchronously on the calling thread. With no subscribers it is a no-op.
        /// </summary>
        public void NotifyTaskExit()
        {
            if (OnTaskExit != null)
            {
                TaskExitEventArgs eventArgs = new TaskExitEventArgs(this);
                OnTaskExit(this, eventArgs);
            }
        }

        /// <summary>
        /// Handlers accumulate. Registering twice calls the method twice.
        /// </summary>
        public void RegisterFocusMethod(OnShowTaskEventHandler showMethod)
        {
            // Record the method which can be called to show the correct window.
            OnShowTask += showMethod;
        }

        public void CloseTask()
        {
            // Does nothing for internal tasks.
        }
        #endregion
    }

}
