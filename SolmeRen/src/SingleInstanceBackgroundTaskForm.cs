using System.Xml;
using System.Windows.Forms;
using Fenlelio.Controls;

namespace SolmeRen
{
    /// <summary>
    /// Holds a single background task window for the whole process. Its worker threads start when
    /// the type is first accessed.
    /// </summary>
    static class SingleInstanceBackgroundTaskForm
    {
        private static BackgroundTaskListForm backgroundTaskForm;

        static SingleInstanceBackgroundTaskForm()
        {
            backgroundTaskForm = new BackgroundTaskListForm();

            // Start worker threads.
            backgroundTaskForm.TaskList.StartExecutingTasks();

            // Move the form to a sensible position.
            backgroundTaskForm.StartPosition = FormStartPosition.CenterParent;


            // Restore always on top setting and put event for when it changes to save it.
            backgroundTaskForm.AlwaysOnTopCheckBox.DataBindings.Add(
                new Binding("Checked", Properties.Settings.Default, "TaskListAlwaysOnTop", true, DataSourceUpdateMode.OnPropertyChanged));

            // Restore close on completion setting and put event for when it changes to save it.
            backgroundTaskForm.CloseOnCompletionCheckBox.DataBindings.Add(
                new Binding("Checked", Properties.Settings.Default, "TaskListCloseOnCompletion", true, DataSourceUpdateMode.OnPropertyChanged));
        }

        #region Public Access Methods

        public static TaskListListView TaskList
        {
            get { return backgroundTaskForm.TaskList; }
        }

        /// <summary>
        /// Show and Hide can be called from worker threads. Off the UI thread they re-post
        /// themselves with BeginInvoke and return before the form changes.
        /// </summary>
        public static void Show()
        {
            if (backgroundTaskForm.InvokeRequired)
            {
                VoidMethodDelegate method = new VoidMethodDelegate(Show);
                backgroundTaskForm.BeginInvoke(method);
            }
            else
            {
                backgroundTaskForm.Show();
            }
        }

        public static void Hide()
        {
            if (backgroundTaskForm.InvokeRequired)
            {
                VoidMethodDelegate method = new VoidMethodDelegate(Hide);
                backgroundTaskForm.BeginInvoke(method);
            }
            else
            {
                backgroundTaskForm.Hide();
            }
        }

        /// <summary>
        /// This must run on the UI thread. Creating the handle here is what lets InvokeRequired in
        /// Show and Hide give a meaningful answer later.
        /// </summary>
        public static void Initialise()
        {
            // We initialise the background task form just by showing it and then
            // hiding it.  Means it is ready to just show when required rather than
            // needing to wait for it to be created.
            backgroundTaskForm.Show();
            backgroundTaskForm.Hide();
        }

        /// <summary>
        /// True if any unfinished task is tagged with a node that is the same object as a node in
        /// this document. The comparison is by reference, so equal copies do not match.
        /// </summary>
        public static bool IsAnyTaskQueuedOrRunningForProject(XmlDocument projectDocument)
        {
            bool taskFound = false;

            // Traverse all tasks currently running.
            foreach (QueueTaskListViewItem item in backgroundTaskForm.TaskList.Items)
            {
                // Tasks whose Tag is not an XmlNode are ignored. The null check is implied by the
                // "is" test.
                if ((!(item.Task.TaskFinished)) && (item.Task.Tag != null) && (item.Task.Tag is XmlNode))
                {
                    // Get the node that we are operating on.
                    XmlNode nodeToCheck = (XmlNode) item.Task.Tag;

                    // Get all nodes of the same type from the project.
                    XmlNodeList allProjectNodesOfSameType = projectDocument.SelectNodes("//" + nodeToCheck.Name);

                    foreach (XmlNode node in allProjectNodesOfSameType)
                    {
                        // Now compare the pointer to see if the actual node we are trying to
                        // delete is also being used by this task.
                        if (node == nodeToCheck)
                        {
                            taskFound = true;
                            // This break only leaves the inner loop, so the outer scan keeps going
                            // over the remaining items. The result is still correct.
                            break;
                        }
                    }
                }
            }

            return taskFound;
        }


        /// <summary>
        /// Checks the node itself first, then recurses depth-first through its children, stopping
        /// at the first hit. Text and attribute-less children are visited too.
        /// </summary>
        public static bool IsTaskQueuedOrRunningForNodeOrChildren(XmlNode node)
        {
            bool taskFound = false;
            if (IsTaskQueuedOrRunningForNode(node))
            {
                taskFound = true;
            }
            else
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (IsTaskQueuedOrRunningForNodeOrChildren(child))
                    {
                        taskFound = true;
                        break;
                    }
                }
            }
            return taskFound;
        }

        /// <summary>
        /// Matches only the exact node instance, not its ancestors or descendants.
        /// </summary>
        public static bool IsTaskQueuedOrRunningForNode(XmlNode node)
        {
            bool taskFound = false;

            // Traverse all tasks currently running.
            foreach (QueueTaskListViewItem item in backgroundTaskForm.TaskList.Items)
            {
                if ((!(item.Task.TaskFinished)) && (item.Task.Tag != null) && (item.Task.Tag is XmlNode))
                {
                    // Get the node that we are operating on.
                    XmlNode nodeToCheck = (XmlNode) item.Task.Tag;

                    // Now compare the pointer to see if the actual node we are trying to
                    // delete is also being used by this task.
                    if (node == nodeToCheck)
                    {
                        taskFound = true;
                        break;
                    }
                }
            }

            return taskFound;
        }
        #endregion

        private delegate void VoidMethodDelegate();
    }
}
