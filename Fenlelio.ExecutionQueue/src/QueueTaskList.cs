using System;
using System.Collections.Generic;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.ExecutionQueue
{
    /// <summary>
    /// A QueueTaskList is a list of tasks (sometimes called "jobs" on other
    /// platforms) and are configured with one of the queued task executables
    /// derived from the abstract class <see cref="QueueTask"/> that you create yourself
    /// for your purposes.  A QueueTask still must be passed to a QueueTaskList
    /// so that the tasks can get executed.  This methodology is such that
    /// all tasks that are passed to a QueueTaskList get executed one after
    /// the other.  Multiple QueueTaskLists can be maintained in an application,
    /// each queue of tasks getting executed separately from one another since
    /// each QueueTask has a thread of its own.  There are several events exposed
    /// by  QueueTaskList to indicate that
    /// all tasks have completed (TaskListCompleted), when a task has been
    /// added to the list (TaskAddedToQueue) and when a task has been
    /// removed (TaskRemovedFromQueue).  Each task signals its own exit
    /// with the QueueTask.TaskExit event.
    /// </summary>
    public class QueueTaskList
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public QueueTaskList()
        {
        }

        #region Task Item Queue
        /// <summary>
        /// Add a QueueTask to the queued task list.  If you add
        /// multiple tasks after starting the queue, the tasks
        /// will be appended to the end of the list and executed
        /// after all previous task have completed.  When any task
        /// added is finished executing, the TaskExit event
        /// is fired.  When all tasks have completed, the
        /// QueueTaskList.TaskListCompleted event is fired.  If
        /// you add tasks prior to calling the Start event, the tasks
        /// will not be started until you call the Start method.
        /// Multiple tasks can be added all before calling Start.
        /// </summary>
        /// <param name="task">QueueTask derived class to be wrapped in
        /// a thread and executed</param>
        public void AddTask(QueueTask task)
        {
            // Tasks are appended, so they run in the order they were added. The same instance can
            // be added more than once. LinkedList allows duplicates, and each Add attaches another
            // TaskExit subscription.
            lock (this._syncRoot)
            {
                this._taskList.AddLast(task);
            }
            // The lambda-free handler takes QueueTaskEventArgs, while the delegate passes
            // QueueTaskExitEventArgs. This binds only because QueueTaskExitEventArgs derives from
            // QueueTaskEventArgs, so the handler must keep taking that base type or the exit args
            // type. The subscription is never removed, including in RemoveTask and Clear.
            task.TaskExit += new QueueTask.QueueTaskExitEventHandler(task_OnTaskExit);

            // TaskAddedToQueue fires before any automatic start. Handlers therefore see the task
            // as queued but not yet started.
            if (TaskAddedToQueue != null)
            {
                TaskAddedToQueue(this, new QueueTaskEventArgs(task));
            }
            // When the list is active, Start is called again. Start only runs the first node if
            // that node has not started, so a task added behind a running one waits for
            // ExecuteNextTask.
            if (this._active)
            {
                Start();
            }
        }

        /// <summary>
        /// Removes a QueueTask from the task list.  This method
        /// removes the specified task from the task list.  Removing
        /// a specific task does not prevent a new task from starting,
        /// it simply removes the task from
        /// the task list.  This method fires the TaskRemovedFromQueue event
        /// after the task is removed.
        /// </summary>
        /// <param name="task"></param>
        public void RemoveTask(QueueTask task)
        {
            // LinkedList.Remove removes only the first matching occurrence and returns false when
            // the task is absent. The removed event fires either way.
            lock (this._syncRoot)
            {
                this._taskList.Remove(task);
            }

            if (TaskRemovedFromQueue != null)
            {
                TaskRemovedFromQueue(this, new QueueTaskEventArgs(task));
            }
        }

        /// <summary>
        /// Searches the queued task list for the specific task.  This
        /// method finds a task that matches the task handle.  If
        /// the task is found, that task's instance is returned.  If
        /// not found, null is returned.
        /// </summary>
        /// <param name="task">QueueTask being queued by the QueueTaskList</param>
        /// <returns>QueueTask if found, null if not found</returns>
        public QueueTask Find(QueueTask task)
        {
            // LinkedList.Find matches with the default equality comparison, which is by reference
            // unless the task class overrides Equals. The result is therefore either the same
            // instance passed in or null.
            LinkedListNode<QueueTask> node = this._taskList.Find(task);
            QueueTask queueTask = null;
            if (node != null)
                queueTask = node.Value;
            return (queueTask);
        }
        #endregion

        #region TaskList Control Methods
        /// <summary>
        /// Clears all the tasks from the task queue.  When this
        /// method is executed the TaskRemovedFromQueue event
        /// is fired for each task removed.
        /// </summary>
        public void Clear()
        {
            // The removed events fire while the list still holds the tasks. Handlers can read each
            // task, but they must not change the list during this enumeration.
            if (this.TaskRemovedFromQueue != null)
            {
                foreach (QueueTask task in this._taskList)
                {
                    this.TaskRemovedFromQueue(this, new QueueTaskEventArgs(task));
                }
            }
            // Clearing the list does not change _active or _currentTask. A later AddTask on an
            // active list calls Start, which re-reads _currentTask from First.
            this._taskList.Clear();
            // A pending stop request is discarded, so the next task exit does not treat it as a
            // user stop.
            this._userStopRequested = false;
            this._exitedTasks = this._exitedSuccessfullTasks = 0;
        }

        /// <summary>
        /// Starts the QueueTaskList.  If no tasks are queued, the call
        /// only marks the list as active, so that tasks added later
        /// are started.  If the first task in the list has already
        /// been started, the call does not start it again.
        /// </summary>
        public void Start()
        {
            QueueTask firstTask = null;
            lock (this._syncRoot)
            {
                // _active is set before the empty check. Start on an empty list still marks it active,
                // so later AddTask calls start work automatically.
                this._active = true;

                // _currentTask is always reset to the head of the list. Finished tasks are removed on
                // exit, so the head is the oldest task that has not yet exited.
                this._currentTask = this._taskList.First;

                // Only execute this if there are items in the queue and the current thread is set to the first queue item.
                // A task that ExecuteNextTask has taken but not yet started is left to it.
                if (this._currentTask != null && !this._currentTask.Value.TaskStarted && this._currentTask.Value != this._startingTask)
                {
                    firstTask = this._startingTask = this._currentTask.Value;
                }
            }
            // Only one task is started here, outside the lock, since TaskStart handlers may wait on
            // another thread. Each following task is started from the exit handler through
            // ExecuteNextTask.
            if (firstTask != null)
            {
                firstTask.RunTask();
            }
        }

        /// <summary>
        /// Stop the queued task list.  If a task is currently executing, a stop
        /// is requested and the list stops when that task exits, firing the
        /// TaskListCompleted event with the UserStopped state (if cancelling
        /// is allowed).  If no task is current, the list is simply
        /// marked as inactive.
        /// </summary>
        public void Stop()
        {
            // Don't Stop the Queue if not active
            if (this._active)
            {
                // If a task is running, wait for it to exit then
                // signal to kill the list, othersize we're killed
                if (this._currentTask != null)
                {
                    // The stop is honoured only in task_OnTaskExit, and only when AllowCancel is
                    // true. With AllowCancel false the request stays set and the queue keeps
                    // running.
                    this._userStopRequested = true; // This value will get checked when the current task exits
                }
                else
                {
                    // With no current task there is nothing to wait for, so the list becomes
                    // inactive at once and no completion event fires.
                    this._active = false;
                }
            }//End if not active
        }
        #endregion

        #region Task List Helper Methods
        /// <summary>
        /// Called when a queued task has completed executing
        /// or if it was stopped by the user.  This method
        /// checks the error state of the current queued task passed in the
        /// eventArgs, signals or starts the next task
        /// and notifies the client if errors occurred or
        /// if the task list has completed.
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">TaskExitState object that contains
        /// specific error information about the state of
        /// the task that sent this event.</param>
        private void task_OnTaskExit(object sender, QueueTaskEventArgs e)
        {
            // Only go on if the task did not end with a fatal failure.
            if (e.Task.TaskSuccess != eQueueTaskSuccessState.FatalFailure)
            {
                // Normal Shut Down... stop everything
                if (this._userStopRequested && this._allowCancel)
                {
                    // On a user stop, the next task is not started. _currentTask stays on the
                    // exiting node, which is removed below.
                    if (this.TaskListCompleted != null)
                    {
                        TaskListCompleted(this, new QueueTaskListCompletedEventArgs(eQueueTaskListCompletedState.UserStopped));
                    }
                    this._userStopRequested = false;
                    // The list becomes inactive so that AddTask no longer restarts it. A later
                    // Start call begins again from the head.
                    this._active = false;
                }
                // Stop on Error only... and Stop on Error AND Error 
                // Otherwise, execute the next task
                else
                {
                    // Without StopOnError, the next task runs whether this one succeeded or failed
                    // with a plain Failure. With StopOnError set, only a Success advances the
                    // queue. A Failure leaves the queue parked on the exiting node, which is then
                    // removed, and the list becomes inactive.
                    if (!this.StopOnError)
                    {
                        // Clear the current task and find the next one.
                        ExecuteNextTask();
                    }
                    else if (this.StopOnError && e.Task.TaskSuccess == eQueueTaskSuccessState.Success)
                    {
                        // Clear the current task and find the next one.
                        ExecuteNextTask();
                    }
                    else
                    {
                        this._active = false;
                    }
                }
            }
            else
            {
                // A FatalFailure always halts the list, regardless of StopOnError, and no further
                // task is started.
                this._active = false;
            }

            // Always remove the exiting task!
            int remainingTasks;
            lock (this._syncRoot)
            {
                // The counting properties can no longer see a removed task, so its outcome is
                // kept here.
                if (this._taskList.Remove(e.Task))
                {
                    this._exitedTasks += 1;
                    if (e.Task.TaskSuccess == eQueueTaskSuccessState.Success)
                    {
                        this._exitedSuccessfullTasks += 1;
                    }
                }
                remainingTasks = this._taskList.Count;
            }

            // ExecuteNextTask has already moved _currentTask off the exiting node before this
            // Remove. Remove drops only the first occurrence of a task added twice.
            if (this.TaskListCompleted != null)
            {
                // Notify the client if all tasks have completed
                // or if the queued task list is stopping prematurely due
                // to a fatal error.

                if (remainingTasks == 0)
                {
                    // The checks are ordered. An empty list reports AllTasksCompleted even when
                    // the last task failed or a stop was requested. A user stop on the last task
                    // therefore raises both UserStopped and AllTasksCompleted.
                    TaskListCompleted(this, new QueueTaskListCompletedEventArgs(eQueueTaskListCompletedState.AllTasksCompleted));
                }
                else if (this.StopOnError && e.Task.TaskSuccess != eQueueTaskSuccessState.Success)
                {
                    // With StopOnError set, a FatalFailure is reported as TaskFailWithStopOnError,
                    // not FatalError, because this branch is tested first.
                    TaskListCompleted(this, new QueueTaskListCompletedEventArgs(eQueueTaskListCompletedState.TaskFailWithStopOnError));
                }
                else if (e.Task.TaskSuccess == eQueueTaskSuccessState.FatalFailure)
                {
                    // Reached only when StopOnError is false. A plain Failure with StopOnError
                    // false raises no event here, since the queue has already moved on.
                    TaskListCompleted(this, new QueueTaskListCompletedEventArgs(eQueueTaskListCompletedState.FatalError));
                }
            }
        }

        /// <summary>
        /// Executes the next task in the queue.  It is in a separate method
        /// since it is executed from two points in the program.
        /// </summary>
        private void ExecuteNextTask()
        {
            QueueTask nextTask = null;
            lock (this._syncRoot)
            {
                // With a null current node there is nothing to advance from, so nothing runs. This can
                // happen after Clear or before Start.
                if (this._currentTask != null)
                {
                    // A node removed while running has no Next link, so the head is used instead.
                    this._currentTask = this._currentTask.List != null ? this._currentTask.Next : this._taskList.First;
                    // If Stop has turned _active off, or the queue has reached its end, _currentTask
                    // still advances but no task is run.
                    if (this._currentTask != null && this._active)
                    {
                        nextTask = this._startingTask = this._currentTask.Value;
                    }
                }
            }
            // Started outside the lock, like in Start.
            if (nextTask != null)
            {
                nextTask.RunTask();
            }
        }
        #endregion

        #region Private and Protected declarations

        private LinkedList<QueueTask> _taskList = new LinkedList<QueueTask>();
        /// <summary>
        /// AllowCancel defaults to true, so Stop takes effect at the next task exit unless a caller
        /// turns it off.
        /// </summary>
        private bool _allowCancel = true;
        #endregion

        #region Public Properties
        /// <summary>
        /// Number of tasks in the queue.
        /// </summary>
        public int Count
        {
            // Exited tasks are removed in task_OnTaskExit, so this counts only tasks that are
            // still queued or running.
            get { return (this._taskList.Count); }
        }

        /// <summary>
        /// Boolean that signals whether or not the QueueTaskList is
        /// currently processing task items.
        /// </summary>
        public bool Active
        {
            get { return (this._active); }
        }

        /// <summary>
        /// If true, the queue will be stopped if a single 
        /// task fails errors to complete, regardless of the other queued tasks.
        /// </summary>
        public bool StopOnError
        {
            get { return (this._stopOnError); }
            set { this._stopOnError = value; }
        }

        /// <summary>
        /// Current number of successfully completed tasks in the
        /// queued task list.  A queued task is considered unsuccessful
        /// if it exited because of a Fatal Error or Error.
        /// </summary>
        public int NumberOfSuccessfullTasks
        {
            get
            {
                int successfull = 0;

                // Tasks that have exited and left the list are counted from the exit handler's
                // total; a finished task still in the list is one whose exit is being handled.
                lock (this._syncRoot)
                {
                    successfull = this._exitedSuccessfullTasks;
                    foreach (QueueTask item in this._taskList)
                    {
                        if (item.TaskSuccess == eQueueTaskSuccessState.Success && item.TaskFinished == true)
                        {
                            successfull += 1;
                        }
                    }
                }

                return (successfull);
            }
        }

        /// <summary>
        /// Number of queued tasks whose success state is
        /// Failure or FatalFailure.
        /// </summary>
        public int NumberOfFailedTasks
        {
            get
            {
                int failures = 0;

                foreach (QueueTask item in this._taskList)
                {
                    // A task that has not run yet still holds the initial Failure state, so it is
                    // counted here as well.
                    if (item.TaskSuccess == eQueueTaskSuccessState.Failure || item.TaskSuccess == eQueueTaskSuccessState.FatalFailure)
                    {
                        failures += 1;
                    }
                }

                return (failures);
            }
        }

        /// <summary>
        /// Number of queued task items that have finished execution
        /// thus far.
        /// </summary>
        public int NumberOfCompletedTasks
        {
            get
            {
                int completedTasks = 0;

                lock (this._syncRoot)
                {
                    completedTasks = this._exitedTasks;
                    foreach (QueueTask item in this._taskList)
                    {
                        // The list keeps only queued and running tasks, so a finished task is in it
                        // only during its own exit handling; the ones already removed are counted above.
                        if (item.TaskFinished == true)
                        {
                            completedTasks += 1;
                        }
                    }
                }

                return (completedTasks);
            }
        }

        /// <summary>
        /// If True, the queue can be cancelled if the user
        /// provides the specific implementation to cancel.
        /// If false, the Queue can only be cancelled by
        /// an Insoluble Exception.  Again, this MUST be
        /// provided by the consuming client!
        /// </summary>
        public bool AllowCancel
        {
            get { return (this._allowCancel); }
            set { this._allowCancel = value; }
        }
        #endregion

        #region Protected and Private Members

        private System.Collections.Generic.LinkedListNode<QueueTask> _currentTask;
        private bool _active;
        private bool _stopOnError;
        private bool _userStopRequested;
        /// <summary>
        /// The task last taken to run; a Start on another thread does not start it a second time
        /// before its RunTask has marked it started.
        /// </summary>
        private QueueTask _startingTask;
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Tasks that have exited and been removed from the list since it was last cleared, in
        /// all and successful, for the counting properties.
        /// </summary>
        private int _exitedTasks;
        private int _exitedSuccessfullTasks;


        #endregion

        #region Event Declarations/Handler Classes/Delegates
        /// <summary>
        /// Event that is fired when a queued task is removed
        /// from the queue because it has just been removed
        /// or the queue has been cleared.
        /// </summary>
        public event QueueTask.QueueTaskEventHandler TaskRemovedFromQueue;
        /// <summary>
        /// Event that is fired when a queued task is added
        /// to the queue so that the client ojbect knows
        /// that the queued task has been added but has not
        /// been started.
        /// </summary>
        public event QueueTask.QueueTaskEventHandler TaskAddedToQueue;
        /// <summary>
        /// Event that is fired when all queued task
        /// items have finished executing their various
        /// tasks.
        /// </summary>
        public event QueueTask.QueueTaskListStoppedEventHandler TaskListCompleted;
        #endregion
    }

    /// <summary>
    /// Event Args for the Task Exit events.  This object
    /// is passed when a queued task exits
    /// </summary>
    public class QueueTaskExitEventArgs : QueueTaskEventArgs
    {
        /// <summary>
        /// Success state of the task when it exited
        /// </summary>
        private eQueueTaskSuccessState _successState;
        /// <summary>
        /// Success state of the task when it exited
        /// </summary>
        public eQueueTaskSuccessState SuccessState
        {
            get { return (this._successState); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="task">QueueTask emitting this event</param>
        /// <param name="successState">Success state of the task upon Exit</param>
        public QueueTaskExitEventArgs(QueueTask task, eQueueTaskSuccessState successState)
            : base(task)
        {
            this._successState = successState;
        }
    }

    /// <summary>
    /// Event args for the TaskListCompleted event.  Provides
    /// information about the state of the completed and
    /// exited task list that can explain why the task
    /// exited.
    /// </summary>
    public class QueueTaskListCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// State of a completed task list upon exit
        /// </summary>
        private eQueueTaskListCompletedState _taskListCompletedState;
        /// <summary>
        /// State of a completed task list upon exit
        /// </summary>
        public eQueueTaskListCompletedState CompletedState
        {
            get { return (this._taskListCompletedState); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="taskListCompletedState">Completed state from the task list</param>
        public QueueTaskListCompletedEventArgs(eQueueTaskListCompletedState taskListCompletedState)
        {
            this._taskListCompletedState = taskListCompletedState;
        }
    }

    /// <summary>
    /// Enum for the TaskSucess declarations.  Since most all applications for queued tasks
    /// may want to know if a task was successful or not, the success state of a task
    /// with this known flag indicating completion.  The success flag has four states:
    /// 1) Success = This is a successful task.
    /// 2) Failure = The task failed due to an error internal to the task.
    /// 3) Fatal = The task failed or had an insoluble error due to either an exception or
    /// the way the task was executed.
    /// 4) Warning = The task found a fault that it only reports (a passive check).
    /// </summary>
    public enum eQueueTaskSuccessState { Success, Failure, FatalFailure, Warning };
    /// <summary>
    /// Enum for the TaskListCompleted event argument when the task list is stopped.  This enum
    /// is used to describe the reason why the queued task list exited.  Increasingly, if you
    /// stop the list due to the stop on error flag when a task failed, the QueueTaskList
    /// exitst with STopOnError... which is much like getting an error or a fatal exit.
    /// With UserStoped, the remaining tasks on the queue are
    /// simply never executed.
    /// </summary>
    public enum eQueueTaskListCompletedState { AllTasksCompleted, TaskFailWithStopOnError, FatalError, UserStopped };
}
