using System;
using System.Collections.Generic;
using System.Xml;
using SolmeRen.SolmeRenTasks.ExternalTasks;

namespace SolmeRen.SolmeRenTasks
{
    /// <summary>
    /// Tracks the running tasks for the task pane and decides whether a new one may start, based on
    /// exclusive locks, the System Configurator inhibit and single-instance rules.
    /// </summary>
    class TaskPaneTaskManager
    {
        private const int STRINGS_MATCH = 0;

        private List<ISolmeRenTask> _activeTasks = new List<ISolmeRenTask>();
        private SolmeRenPaths _solmeRenPaths;

        #region Constructors
        public TaskPaneTaskManager(SolmeRenPaths solmeRenPaths)
        {
            _solmeRenPaths = solmeRenPaths;
        }
        #endregion

        #region Public Methods

        #region Run Task

        /// <summary>
        /// A task already running for the same node and name is brought forward instead of starting
        /// twice; returns null when a check blocks the start.
        /// </summary>
        public ISolmeRenTask RunTask(ITaskPaneItem taskPaneItem, XmlNode node)
        {
            ISolmeRenTask activeTask;
            activeTask = _activeTasks.Find(delegate(ISolmeRenTask taskToFind)
                                           {
                                               return (taskToFind.Node == node) && (taskToFind.Name == taskPaneItem.Name) ;
                                           });
            if(activeTask != null)
            {
                activeTask.ShowTask();
            }
            else if(IsTaskExclusiveLockFree(taskPaneItem, node) && !IsTaskInhibited(taskPaneItem) && !IsSingleInstanceTaskAlreadyRunning(taskPaneItem))
            {
                activeTask = taskPaneItem.CreateTask(_solmeRenPaths, node);
                // The task is added to the list before it runs, so an exit raised during RunTask
                // still finds it to remove.
                _activeTasks.Add(activeTask);
                activeTask.OnTaskExit += new OnTaskExitEventHandler(Task_OnTaskExit);
                activeTask.RunTask();
            }

            return activeTask;
        }

        private bool IsTaskInhibited(ITaskPaneItem taskPaneItem)
        {
            bool taskInhibited = false;

            // There is a known bug in KPF where the application will
            // crash if another instance of the System Configurator is opened
            // when a KPF is already open. Since we cannot code around this 
            // issue, we will just stop all access to the System Configuration
            // tool if KPF is open. This will mean that all tasks that open the 
            // System Configurator will not be available and hence we need to 
            // check for this condition every time a task is run

            if (taskPaneItem is SolmeRen.SolmeRenTasks.ExternalTasks.ExternalApplicationTaskNode)
            {
                ExternalApplicationTaskNode externalTask = (ExternalApplicationTaskNode)taskPaneItem;
                string systemConfiguratorPath = SolmeRenNode.GetPathOfExternalApplication("System Configurator");

                // The paths are compared exactly, so a differently written path to the same
                // program is not inhibited.
                if (externalTask.ApplicationPath == systemConfiguratorPath)
                {
                    taskInhibited = Station.ClassKpf.IsSystemConfiguratorOpen();
                }
            }

            return taskInhibited;
        }
        #endregion

        /// <summary>
        /// Checks whether any task currently active
        /// </summary>
        public bool IsAnyTaskActive()
        {
            bool isAnyTaskActive = false;

            if (_activeTasks.Count > 0)
            {
                isAnyTaskActive = true;
            }

            return isAnyTaskActive;
        }

        /// <summary>
        /// Checks whether any task for a node or any of the child nodes
        /// of a node is active
        /// </summary>
        public bool IsAnyTaskActiveForNodeOrChildNodes(XmlNode node)
        {
            bool anyTaskActive = RecursivelyCheckForActiveTask(node);

            return anyTaskActive;
        }

        /// <summary>
        /// Checks to see if a specified task is currently active for a node
        /// </summary>
        public bool IsTaskActiveForNode(XmlNode node, string taskName)
        {
            bool taskActive = false;
            ISolmeRenTask activeTask;

            activeTask = _activeTasks.Find(delegate(ISolmeRenTask task)
                                            {
                                                return ((task.Node == node) && (task.Name == taskName));
                                            });

            if(activeTask != null)
            {
                taskActive = true;
            }

            return taskActive;
        }

        public bool CloseActiveTasks()
        {
            // Always removes the head of the list, so the loop ends even if the exit handler has
            // already taken the task out.
            while (_activeTasks.Count > 0)
            {
                ISolmeRenTask task = _activeTasks[0];

                task.CloseTask();
                _activeTasks.Remove(task);
            }

            return true;
        }

        /// <summary>
        /// Station nodes are matched against running System Configurator tasks; device nodes defer
        /// to their station; any other node is true if any descendant matches.
        /// </summary>
        public bool IsSystemConfiguratorOpenForItem(XmlNode xmlNode)
        {
            bool systemConfiguratorOpenForItem = false;
            XmlNode stationNode = null;

            if (xmlNode != null)
            {
                if (xmlNode.Name == "Station")
                {
                    // We have a station node so check whether the KPF file for that 
                    // station is loaded or not
                    foreach (ISolmeRenTask task in _activeTasks)
                    {
                        if( (task is ExternalTasks.RunExternalApplicationTask) && (xmlNode == task.Node) )
                        {
                            ExternalTasks.RunExternalApplicationTask externalTask = (ExternalTasks.RunExternalApplicationTask)task;
                            string systemConfiguratorPath = SolmeRenNode.GetPathOfExternalApplication("System Configurator");

                            // A suffix match is used because the task file name may carry a prefix
                            // in front of the configured path.
                            if (externalTask.FileName.EndsWith(systemConfiguratorPath, StringComparison.InvariantCultureIgnoreCase))
                            {
                                systemConfiguratorOpenForItem = true;
                                break;
                            }
                        }
                    }
                }
                else if (xmlNode.Name == "FenlelioDevice" ||
                         xmlNode.Name == "ThirdPartyDevice")
                {
                    // We have a relay node so check whether the KPF file associated with 
                    // the parentstation is loaded or not
                    stationNode = ProjectFileUtilities.GetAssociatedStationNode(xmlNode);

                    systemConfiguratorOpenForItem = IsSystemConfiguratorOpenForItem(stationNode);
                }
                else
                {
                    foreach (XmlNode childNode in xmlNode.ChildNodes)
                    {
                        if (IsSystemConfiguratorOpenForItem(childNode))
                        {
                            systemConfiguratorOpenForItem = true;
                            break;
                        }
                    }
                }
            }

            return systemConfiguratorOpenForItem;
        }
        #endregion

        #region Private Methods

        private void Task_OnTaskExit(object sender, TaskExitEventArgs e)
        {
            _activeTasks.Remove(e.Task);
        }

        /// <summary>
        /// The node is checked first and then each descendant depth first, stopping at the first
        /// active task.
        /// </summary>
        private bool RecursivelyCheckForActiveTask(XmlNode node)
        {
            bool foundActiveTask = false;

            if (FindAssociatedTask(node) != null)
            {
                foundActiveTask = true;
            }
            else
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (FindAssociatedTask(childNode) != null)
                    {
                        foundActiveTask = true;
                        break;
                    }
                    else if (childNode.ChildNodes.Count > 0)
                    {
                        if (RecursivelyCheckForActiveTask(childNode))
                        {
                            foundActiveTask = true;
                            break;
                        }
                    }
                }
            }

            return foundActiveTask;
        }

        private ISolmeRenTask FindAssociatedTask(XmlNode node)
        {
            ISolmeRenTask task;

            task = _activeTasks.Find(delegate(ISolmeRenTask taskToFind)
                                     {
                                         return (taskToFind.Node == node);
                                     });
            return task;
        }

        /// <summary>
        /// A lock name may contain path variables, so it is resolved against the target node before
        /// running tasks are asked whether they hold it.
        /// </summary>
        private bool IsTaskExclusiveLockFree(ITaskPaneItem taskPaneItem, XmlNode node)
        {
            bool lockIsFree = true;
            string replacedPath;

            foreach (string lockName in taskPaneItem.LockNames)
            {
                replacedPath = _solmeRenPaths.ReplacePathVariables(node, lockName);

                foreach (ISolmeRenTask task in _activeTasks)
                {
                    if (task.HoldsLock(replacedPath))
                    {
                        lockIsFree = false;
                        // The break leaves only the inner loop; later lock names are still
                        // checked, but the result stays false.
                        break;
                    }
                }
            }

            return lockIsFree;

        }

        /// <summary>
        /// Single-instance is tested by task name alone, whatever node the running instance belongs
        /// to.
        /// </summary>
        private bool IsSingleInstanceTaskAlreadyRunning(ITaskPaneItem taskPaneItem)
        {
            bool isTaskAlreadyRunning = false;

            if(taskPaneItem.SingleInstance)
            {
                // This is a single instance task so check whether there
                // is one already running
                foreach (ISolmeRenTask task in _activeTasks)
                {
                    if (task.Name == taskPaneItem.Name)
                    {
                        isTaskAlreadyRunning = true;
                        break;
                    }
                }
            }

            // Not a single instance task or it doesn't appear to be running.
            return isTaskAlreadyRunning;
        }
        #endregion
    }
}
