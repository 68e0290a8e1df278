using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.Controls
{
    public partial class TaskListListView : UserControl
    {
        /// <summary>
        /// The image keys used for the status icon of each row.
        /// </summary>
        private const string IMAGE_RUNNING = "Running";
        
        private const string IMAGE_WAITING = "Waiting";
        
        private const string IMAGE_COMPLETED = "Complete";
        
        private const string IMAGE_ERROR = "Error";
        
        /// <summary>
        /// Sub-items are looked up by these keys, read from application settings. With the default
        /// settings they are "description", "status", "startTime" and "endTime". A lookup by a key
        /// that no sub-item carries gives null, which is why the handlers check before writing.
        /// </summary>
        private string SUBITEM_DESCRIPTION  = Fenlelio.Controls.Properties.Settings.Default.descriptionColumnName;
        
        private string SUBITEM_STATUS = Fenlelio.Controls.Properties.Settings.Default.statusColumnName;
        
        private string SUBITEM_START_TIME = Fenlelio.Controls.Properties.Settings.Default.startTimeColumnName;
        
        private string SUBITEM_END_TIME = Fenlelio.Controls.Properties.Settings.Default.endTimeColumnName;

        /// <summary>
        /// Column index of "Name" column
        /// </summary>
        private const int COLUMN_NAME_INDEX = 0;

        /// <summary>
        /// Column index of "Description" column
        /// </summary>
        private const int COLUMN_DESC_INDEX = 1;
                
        /// <summary>
        /// Column index of "Status" column
        /// </summary>
        private const int COLUMN_STATUS_INDEX = 2;
        
        /// <summary>
        /// Column index of "Start Time" column
        /// </summary>
        private const int COLUMN_START_TIME_INDEX = 3;
        
        /// <summary>
        /// Column index of "End Time" column
        /// </summary>
        private const int COLUMN_END_TIME_INDEX = 4;
        
        /// <summary>
        /// Off by default; read by AddTask only.
        /// </summary>
        bool _autoResizeNameColumn = false;

        /// <summary>
        /// Task queue
        /// </summary>
        private QueueTaskList _taskList = new QueueTaskList();

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskListListView()
        {
            // InitializeComponent must run first, because it creates imageList1 and listView1,
            // which PopulateImageList fills and attaches.
            InitializeComponent();

            PopulateImageList();

            // The queue's completion is forwarded through TaskListCompleted.
            _taskList.TaskListCompleted += new QueueTask.QueueTaskListStoppedEventHandler(taskList_TaskListCompleted);
        }

        /// <summary>
        /// Raised when the whole queue finishes; handlers run on the control's thread.
        /// </summary>
        public event QueueTask.QueueTaskListStoppedEventHandler TaskListCompleted;

        /// <summary>
        /// Number of tasks in the list
        /// </summary>
        public int Count
        {
            // Counts every row, including finished ones, until they are removed.
            get { return listView1.Items.Count; }
        }

        /// <summary>
        /// Gets the number of tasks that are awaiting execution
        /// </summary>
        public int TasksInQueue
        {
            get { return _taskList.Count; }
        }

        /// <summary>
        /// Gets the list items
        /// </summary>
        public QueueTaskListViewItem[] Items
        {
            // Returns a new array on every read and skips rows of any other type.
            get
            {
                List<QueueTaskListViewItem> items = new List<QueueTaskListViewItem>();
                
                foreach(ListViewItem item in listView1.Items)
                {
                    if( item is QueueTaskListViewItem )
                    {
                        items.Add((QueueTaskListViewItem)item);
                    }
                }

                return items.ToArray();
            }
        }

        /// <summary>
        /// Gets a collection of selected items
        /// </summary>
        public ListView.SelectedListViewItemCollection SelectedItems
        {
            get { return listView1.SelectedItems; }
        }

        /// <summary>
        /// Whether or not the user can sort tasks
        /// </summary>
        public bool AllowUserSorting
        {
            get
            {
                // Sorting counts as allowed exactly when the column headers are clickable.
                bool allowed = false;
                if (listView1.HeaderStyle == ColumnHeaderStyle.Clickable)
                    allowed = true;
                return allowed;
            }
            set
            {
                if (value)
                {
                    listView1.Sorting = SortOrder.Ascending;
                    listView1.HeaderStyle = ColumnHeaderStyle.Clickable;
                }
                else
                {
                    listView1.Sorting = SortOrder.None;
                    listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                }
            }
        }

        /// <summary>
        /// Whether or not a task execution should stop if an error
        /// condition occurs during an execution
        /// </summary>
        public bool StopExecutingTasksOnError
        {
            get { return _taskList.StopOnError; }
            set { _taskList.StopOnError = value; }
        }

        public bool AutoResizeNameColumn
        {
            get { return _autoResizeNameColumn; }
            set { _autoResizeNameColumn = value; }
        }

        /// <summary>
        /// Gets the number of tasks in the list that have completed
        /// with no errors.
        /// </summary>
        public int NumberOfSuccessfullTasks
        {
            get
            {
                return _taskList.NumberOfSuccessfullTasks;
            }
        }

        /// <summary>
        /// Gets the number of tasks in the list that have completed
        /// and encountered an error.
        /// </summary>
        public int NumberOfFailedTasks
        {
            get { return _taskList.NumberOfFailedTasks; }
        }

        /// <summary>
        /// Gets the number fo tasks in the list that have completed.
        /// If this value does not equal the number of tasks in <see cref="TasksInQueue"/>
        /// then there are still tasks running within the list.
        /// </summary>
        public int NumberOfCompletedTasks
        {
            get { return _taskList.NumberOfCompletedTasks; }
        }
        /// <summary>
        /// If the user is allows to cancel the execution of
        /// a task or the execution list.
        /// </summary>
        public bool AllowCancel
        {
            get { return _taskList.AllowCancel; }
            set { _taskList.AllowCancel = value; }
        }

        /// <summary>
        /// Stop the execution of the tasks
        /// </summary>
        public void StopExecutingTasks()
        {
            _taskList.Stop();
        }

        /// <summary>
        /// Execute all tasks in the list
        /// </summary>
        public void StartExecutingTasks()
        {
            _taskList.Start();
        }

        /// <summary>
        /// Add a task to the list and queue it for execution
        /// </summary>
        /// <param name="task">Task to add</param>
        public QueueTaskListViewItem AddTask(QueueTask task)
        {
            // The task's name is used as the displayed row text.
            QueueTaskListViewItem addedItem = AddTask(task.Name, task);
            return addedItem;
        }

        private delegate QueueTaskListViewItem AddTaskDelegate(QueueTask task);
        
        private delegate QueueTaskListViewItem AddTaskDelegateWithText(String text, QueueTask task);

        /// <summary>
        /// Add a task to the list and queue it for execution
        /// </summary>
        /// <param name="text">
        /// Text to display in the list. If not specified, the <see cref="QueueTask.Name">name</see>
        /// is used.
        /// </param>
        /// <param name="task">Task to add</param>
        public QueueTaskListViewItem AddTask(String text, QueueTask task)
        {
            QueueTaskListViewItem addedItem = null;

            // Calls from other threads are marshalled to the control's thread. Invoke blocks until
            // the row is added and returns it to the caller.
            if (this.InvokeRequired)
            {
                AddTaskDelegateWithText del = new AddTaskDelegateWithText(AddTask);
                addedItem = (QueueTaskListViewItem)this.Invoke(del, new object[] { text, task });
            }
            else
            {
                addedItem = new QueueTaskListViewItem(task);
                addedItem.Name = text;
                addedItem.Text = text;
                addedItem.ImageKey = IMAGE_WAITING;
                task.TaskStart += new QueueTask.QueueTaskEventHandler(UpdateItemStatusOnStart);
                task.TaskExit += new QueueTask.QueueTaskExitEventHandler(UpdateItemStatusOnExit);

                // Items.Add returns the item it added, so the returned row is the same one that
                // was just configured.
                addedItem = (QueueTaskListViewItem)listView1.Items.Add(addedItem);
                addedItem.EnsureVisible();

                // The row is added and the start and exit handlers are attached before the task
                // reaches the queue. If the queue starts the task at once, FindTask in the
                // handlers already finds its row.
                _taskList.AddTask(task);

                if (this.AutoResizeNameColumn)
                {
                    // When enabled, the Name column is resized to fit its content after every add.
                    listView1.AutoResizeColumn(TaskListListView.COLUMN_NAME_INDEX, ColumnHeaderAutoResizeStyle.ColumnContent);
                }

            }
            
            return addedItem;
        }

        private delegate void RemoveQueueTaskDelegate(QueueTaskListViewItem item);

        /// <summary>
        /// Remove a task
        /// </summary>
        /// <remarks>
        /// This will not interupt or stop a running task, but it will
        /// not start that task if it is still waiting for execution.
        /// </remarks>
        /// <param name="item">Task to remove</param>
        public void RemoveTask(QueueTaskListViewItem item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RemoveQueueTaskDelegate(RemoveTask), new object[] { item });
            }
            else
            {
                // The task leaves the queue before its row is removed, so a waiting task is never
                // started. A running task is not interrupted.
                _taskList.RemoveTask(item.Task);
                listView1.Items.Remove(item);
            }
        }

        private delegate void QueueTaskVoidVoidDelegate();

        /// <summary>
        /// Clears the queue and execution list
        /// of all tasks
        /// </summary>
        public void Clear()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new QueueTaskVoidVoidDelegate(Clear));
            }
            else
            {
                _taskList.Clear();
                listView1.Items.Clear();
            }
        }

        /// <summary>
        /// Clears all tasks that are done executing
        /// </summary>
        public void ClearCompletedTasks()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new QueueTaskVoidVoidDelegate(ClearCompletedTasks));
            }
            else
            {
                QueueTaskListViewItem compareItem;
                // The index walks backward and Items builds a fresh array on each read, so
                // removing the row at cnt leaves every lower index pointing at the same row. For
                // example, with three rows, removing index 2 keeps rows 0 and 1 where they were.
                for (int cnt = this.Items.Length - 1; cnt >= 0; cnt--)
                {
                    if (this.Items[cnt] != null)
                    {
                        compareItem = this.Items[cnt];

                        if (compareItem.Task.TaskFinished)
                        {
                            // RemoveTask runs directly here, since this branch is already on the
                            // control's thread.
                            RemoveTask(compareItem);
                           
                        }
                    }
                }
            }
        }

        private delegate QueueTaskListViewItem[] FindTaskDelegate(QueueTask itemToFind);

        /// <summary>
        /// Search for a task
        /// </summary>
        /// <param name="itemToFind">Task to search for</param>
        /// <returns>
        /// An array containing the list item(s) that match the supplied search terms.  
        /// </returns>
        public QueueTaskListViewItem[] FindTask(QueueTask itemToFind)
        {
            List<QueueTaskListViewItem> searchResults = new List<QueueTaskListViewItem>();
            QueueTaskListViewItem[] results = null;

            // Reading Handle creates the window handle if it does not exist yet. InvokeRequired
            // can only report a cross-thread call once a handle exists. The Console.Write call has
            // no visible effect; the Handle read is what matters.
            if (this.Handle == IntPtr.Zero)
            {
                Console.Write("");
            }
            if( this.InvokeRequired)
            {
                results = (QueueTaskListViewItem[])this.Invoke(new FindTaskDelegate(FindTask), new object[] { itemToFind });
            }
            else
            {
                // A task added more than once has one row per add, so several items can match. The
                // result is an empty array when none do.
                foreach (QueueTaskListViewItem item in listView1.Items)
                {
                    if (item.Task == itemToFind)
                    {
                        searchResults.Add(item);
                    }
                }

                results = searchResults.ToArray();
                searchResults.Clear();
            }

            return results;
        }

        /// <summary>
        /// Create the image list used by the list view to
        /// display the current status of a queued task
        /// </summary>
        private void PopulateImageList()
        {
            // These keys must match the IMAGE_ constants used as ImageKey on the rows, or the rows
            // show no icon.
            imageList1.Images.Add(IMAGE_RUNNING, Fenlelio.Controls.Properties.Resources.Hourglass_16x16);
            imageList1.Images.Add(IMAGE_WAITING, Fenlelio.Controls.Properties.Resources.RoundLightGrey_16x16);
            imageList1.Images.Add(IMAGE_COMPLETED, Fenlelio.Controls.Properties.Resources.RoundLightGreen_16x16);
            imageList1.Images.Add(IMAGE_ERROR, Fenlelio.Controls.Properties.Resources.RoundLightRed_16x16);
            listView1.SmallImageList = imageList1;
        }

        /// <summary>
        /// Bubble up the QueueTaskListStopped event from the task list.  
        /// Note by this stage all tasks would have completed.
        /// </summary>
        void taskList_TaskListCompleted(object sender, QueueTaskListCompletedEventArgs e)
        {
            if (TaskListCompleted != null)
            {
                // The event is raised on the control's thread through a blocking Invoke. The
                // sender passed on is this control, not the task list.
                this.Invoke(TaskListCompleted, new object[] { this, e });
            }
        }

        /// <summary>
        /// Signatures must match the handlers so they can be passed to Invoke.
        /// </summary>
        private delegate void UpdateItemStatus(object sender, QueueTaskEventArgs e);

        /// <summary>
        /// Update the status of the task.  Set the status to "Running"
        /// </summary>
        /// <param name="sender">Object that started</param>
        /// <param name="e">Event args</param>
        private void UpdateItemStatusOnStart(object sender, QueueTaskEventArgs e)
        {
            if (this.InvokeRequired)
            {
                UpdateItemStatus del = new UpdateItemStatus(UpdateItemStatusOnStart);
                this.Invoke(del, new object[] { sender, e });
            }
            else
            {
                if (listView1.Columns[COLUMN_STATUS_INDEX] != null)
                {
                    // find the task that triggered this event.  Could be a 
                    // task list view item or a task list list view item.
                    QueueTaskListViewItem[] foundItems = FindTask(e.Task);

                    foreach (QueueTaskListViewItem item in foundItems)
                    {
                        item.EnsureVisible();
                        item.ImageKey = IMAGE_RUNNING;

                        if (item.SubItems[SUBITEM_STATUS] != null)
                        {
                            // The "Running" image key doubles as the visible status text, so
                            // renaming the constant changes both the icon lookup and the word
                            // shown.
                            item.SubItems[SUBITEM_STATUS].Text = IMAGE_RUNNING;
                        }

                        if (item.SubItems[SUBITEM_START_TIME] != null)
                        {
                            // Only the time of day is shown, in the current culture's long time
                            // format, with no date.
                            item.SubItems[SUBITEM_START_TIME].Text = e.Task.StartTime.ToLongTimeString();
                        }
                        UpdateItemTooltip(item);
                    }
                }
            }
        }
        private delegate void UpdateItemExitStatus(object sender, QueueTaskExitEventArgs e);

        /// <summary>
        /// Update the status of the task.  If the value is zero,
        /// set the status to "Complete" because it finished
        /// with no error.  If the value is not zero, set the
        /// status to be "Error" because an error occured during
        /// execution of the process.
        /// </summary>
        private void UpdateItemStatusOnExit(object sender, QueueTaskExitEventArgs e)
        {
            if (this.InvokeRequired)
            {
                UpdateItemExitStatus del = new UpdateItemExitStatus(UpdateItemStatusOnExit);
                this.Invoke(del, new object[] { sender, e });
            }
            else
            {
                // Update the corresponding list item when the object exits
                if (listView1.Columns[COLUMN_STATUS_INDEX] != null)
                {
                    string statusText, imageName;

                    // Any state other than Success is shown as a failure with the task's error
                    // message, e.g. "Task Failed: " followed by that message.
                    if( e.SuccessState != eQueueTaskSuccessState.Success)
                    {
                        statusText = String.Format("Task Failed: {0}", e.Task.ErrorMessage);
                        imageName = IMAGE_ERROR;
                    }
                    else
                    {
                        statusText = "Task Completed";
                        imageName = IMAGE_COMPLETED;
                    }

                    // find the task that triggered this event.  Could be a 
                    // task list view item or a task list list view item.
                    QueueTaskListViewItem[] foundItems = FindTask(e.Task);

                    foreach (QueueTaskListViewItem item in foundItems)
                    {
                        item.ImageKey = imageName;

                        if (item.SubItems[SUBITEM_STATUS] != null)
                        {
                            item.SubItems[SUBITEM_STATUS].Text = statusText;
                        }

                        if (item.SubItems[SUBITEM_END_TIME] != null)
                        {
                            item.SubItems[SUBITEM_END_TIME].Text = e.Task.EndTime.ToLongTimeString();
                        }

                        UpdateItemTooltip(item);
                    }
                }
            }
        }

        private void UpdateItemTooltip(QueueTaskListViewItem item)
        {
            // This expects the item to hold sub-items keyed by the description and status
            // settings. Example: description "Copy files" and status "Task Completed" give "Copy
            // files", a newline, then "Status: Task Completed".
            item.ToolTipText = item.SubItems[SUBITEM_DESCRIPTION].Text;
            // The newline is added only after a non-empty description, so a tooltip with no
            // description starts directly with "Status:".
            if(!String.IsNullOrEmpty(item.ToolTipText))
            {
                item.ToolTipText += Environment.NewLine;
            }
            item.ToolTipText += "Status: " + item.SubItems[SUBITEM_STATUS].Text;
        }
    }
}
