using SolmeRen.SolmeRenTasks;
using SolmeRen.SolmeRenTasks.ExternalTasks;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace SolmeRen
{
    /// <summary>
    /// This class defines the <see cref="ISolmeRenNode"/> that represents an XML node in a Cyteno Manager
    /// project.
    /// </summary>
    internal class SolmeRenNode : ISolmeRenNode
    {
        #region Protected members

        private const int STRINGS_MATCH = 0;

        private ITaskPaneItem[] _availableTasks;
        private XmlNode _xmlNode;
        private NodeType _nodeType;
        private TaskPaneListViewItem[] _taskPaneListViewItems;
        private ListViewGroup[] _listViewGroups;

        /// <summary>
        /// This list is static and shared by every node, and it only ever grows. That lets
        /// GetPathOfExternalApplication find a task that was registered by any node built earlier.
        /// </summary>
        private static List<ExternalApplicationTaskNode> _externalTasks = new List<ExternalApplicationTaskNode>();

        #endregion

        #region ISolmeRenNode Properties

        /// <summary>
        /// Returns true if the node can be deleted from the project, otherwise returns false.
        /// </summary>
        public bool CanBeDeleted
        {
            get
            {
                bool canBeDeleted = true;

                // A node with no XML node attached is reported as deletable.
                if (XmlNode != null)
                {
                    // The folder representing the project itself cannot be deleted.
                    if (XmlNode.ParentNode == XmlNode.OwnerDocument)
                    {
                        canBeDeleted = false;
                    }
                }

                return canBeDeleted;
            }
        }

        /// <summary>
        /// Returns true if the node can be renamed, otherwise returns false.
        /// </summary>
        public bool CanBeRenamed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true if the node can be moved within the project hierarchy, otherwise returns false.
        /// </summary>
        public bool CanBeMoved
        {
            get
            {
                return true;
            }
        }

        // This method is called to fundamentally solve a problem:
        // -The TaskPaneList function will not always be executed before a backup
        //      The availableTasks sent to the constructor describe a list of user programs that
        //      can be used. The external applications in this list are generated elsewhere in
        //      code and are only executed when the relevant folder is displayed.
        //      Making this function static and providing the entire _externalTasks list will
        //      allow backup to find a user task opener even if the project root folder is selected
        //      on project selection.
        public static string GetPathOfExternalApplication(string taskName)
        {
            string path = string.Empty;

            // The first task whose name matches exactly wins, using a case-sensitive ordinal-style
            // compare. If nothing matches, the result is an empty string rather than null.
            foreach (var externalTasks in _externalTasks)
            {
                if (string.Compare(externalTasks.Name, taskName) == STRINGS_MATCH)
                {
                    path = externalTasks.ApplicationPath;
                    break;
                }
            }

            return path;
        }

        /// <summary>
        /// Gets the xml node associated with the current node.
        /// </summary>
        public XmlNode XmlNode
        {
            get
            {
                return _xmlNode;
            }
        }

        /// <summary>
        /// Gets the node type associated with the current node.
        /// </summary>
        public NodeType NodeType
        {
            get
            {
                return _nodeType;
            }
        }

        /// <summary>
        /// Gets the available tasks for the current node.
        /// </summary>
        public TaskPaneListViewItem[] TaskPaneListViewItems
        {
            get
            {
                return _taskPaneListViewItems;
            }
        }

        /// <summary>
        /// Gets the task item groups for the current node.
        /// </summary>
        public ListViewGroup[] ListViewGroups
        {
            get
            {
                return _listViewGroups;
            }
        }

        /// <summary>
        /// Gets the sorted tasks that will appear in the context menu for the project tree.
        /// </summary>
        public ToolStripMenuItem[] TaskItems
        {
            get
            {
                List<ToolStripMenuItem> toolStripMenuItems = new List<ToolStripMenuItem>();
                TaskToolStripMenuItem taskToolStripMenuItem;

                foreach (TaskPaneListViewItem listItem in _taskPaneListViewItems)
                {
                    taskToolStripMenuItem = new TaskToolStripMenuItem(listItem.TaskPaneItem);
                    toolStripMenuItems.Add(taskToolStripMenuItem);
                }

                // The comparer orders by group name and then by text, so items of one group lie
                // together and a header is needed only where the group name changes between
                // neighbours.
                toolStripMenuItems.Sort(CompareApplicationsIncludingGroups);

                string currentGroup = string.Empty;

                // The count is read on every pass because headers are inserted into the list being
                // walked.
                for (int index = 0; index < toolStripMenuItems.Count; ++index)
                {
                    string groupName = ((TaskToolStripMenuItem)toolStripMenuItems[index]).GroupName;

                    // currentGroup starts empty, so tasks with an empty group name get no header
                    // and simply come first in the sorted list.
                    if (currentGroup != groupName)
                    {
                        ToolStripMenuItem groupNameMenuItem = new ToolStripMenuItem(groupName + ":");
                        groupNameMenuItem.Font = new Font(groupNameMenuItem.Font, FontStyle.Bold | FontStyle.Underline);

                        // After the insert, the header sits at this index and the task moves to
                        // the next one. On the next pass that task is read again with a matching
                        // group, so no second header is added.
                        toolStripMenuItems.Insert(index, groupNameMenuItem);
                        currentGroup = groupName;
                    }
                }

                return toolStripMenuItems.ToArray();
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SolmeRenNode"/> class.
        /// </summary>
        /// <param name="node">The node to associate with this node at construction and
        /// node type registered that matches the name of the XML node.
        /// </param>
        public SolmeRenNode(XmlNode node, ITaskPaneItem[] availableTasks)
        {
            _xmlNode = node;
            _availableTasks = availableTasks;
            _nodeType = NodeTypes.GetNodeTypeConfiguration(node.Name);

            // This must run after _availableTasks and _nodeType are set, because it reads them. It
            // also fills _listViewGroups as a side effect.
            _taskPaneListViewItems = BuildTaskPaneTaskItems();
            AddUniqueExternalTasksToList(availableTasks);
        }

        #endregion

        #region SortApplicationsIncludingGroups

        /// <summary>
        /// Compares two <see cref="ToolStripItem"/> objects during a sort operation.
        /// </summary>
        /// <param name="a">The first <see cref="ToolStripItem"/> object.</param>
        /// <param name="b">The second <see cref="ToolStripItem"/> object.</param>
        /// <returns>An integer greater than zero if String a > String b,
        /// 0 if the strings are the same or less than
        /// 0 if String a &lt; String b.</returns>
        private int CompareApplicationsIncludingGroups(ToolStripMenuItem a, ToolStripMenuItem b)
        {
            int result = STRINGS_MATCH;

            // Anything that is not a task menu item compares as equal, which leaves its relative
            // order to the sort.
            if (a != null && b != null && a is TaskToolStripMenuItem && b is TaskToolStripMenuItem)
            {
                TaskToolStripMenuItem taskToolStripA = (TaskToolStripMenuItem)a;
                TaskToolStripMenuItem taskToolStripB = (TaskToolStripMenuItem)b;

                // Ties are broken by menu text, so items with equal group and text compare as
                // zero.
                result = string.Compare(taskToolStripA.GroupName, taskToolStripB.GroupName);

                if (result == STRINGS_MATCH)
                {
                    result = string.Compare(a.Text, b.Text);
                }
            }

            return result;
        }
        #endregion

        private TaskPaneListViewItem[] BuildTaskPaneTaskItems()
        {
            List<TaskPaneListViewItem> taskPaneListViewItems = new List<TaskPaneListViewItem>();
            List<ListViewGroup> listViewGroups = new List<ListViewGroup>();

            foreach (ITaskPaneItem taskPaneItem in _availableTasks)
            {
                bool addTask = true;

                if (taskPaneItem.IsAssociatedWithNodeType(_xmlNode) == true)
                {
                    // An empty RequiredFeature means the task needs no device feature check.
                    if (taskPaneItem.RequiredFeature != string.Empty)
                    {
                        addTask = ProjectFileUtilities.DeviceSupportsFeature(_xmlNode, taskPaneItem.RequiredFeature);
                    }

                    if (addTask)
                    {
                        TaskPaneListViewItem taskPaneListViewItem = new TaskPaneListViewItem(taskPaneItem);
                        taskPaneListViewItems.Add(taskPaneListViewItem);
                        taskPaneListViewItem.Group = FindOrCreateItemGroup(listViewGroups, taskPaneItem);
                    }
                }
            }
            _listViewGroups = listViewGroups.ToArray();

            return taskPaneListViewItems.ToArray();
        }

        private ListViewGroup FindOrCreateItemGroup(List<ListViewGroup> listViewGroups, ITaskPaneItem taskPaneItem)
        {
            ListViewGroup listViewGroup = listViewGroups.Find(group => group.Header == taskPaneItem.GroupName);

            // A task with a null or empty group name gets a null group, so it shows ungrouped.
            // Groups are matched by header text, so one group exists per distinct name.
            if (listViewGroup == null && !string.IsNullOrEmpty(taskPaneItem.GroupName))
            {
                listViewGroup = new ListViewGroup(taskPaneItem.GroupName, taskPaneItem.GroupName);
                listViewGroups.Add(listViewGroup);
            }

            return listViewGroup;
        }

        private static void AddUniqueExternalTasksToList(ITaskPaneItem[] availableTasks)
        {
            foreach(ITaskPaneItem item in availableTasks)
            {
                if (item is ExternalApplicationTaskNode)
                {
                    ExternalApplicationTaskNode externalTask = (ExternalApplicationTaskNode)item;

                    // A task counts as a duplicate only when path, arguments and name all match.
                    // Two tasks that share a name but differ in path are both kept, and the lookup
                    // by name returns the first one.
                    ExternalApplicationTaskNode alreadyExists =
                        _externalTasks.Find((taskInList) => 
                    {
                        bool matching = false;
                        
                        if (taskInList.ApplicationPath == externalTask.ApplicationPath &&
                            taskInList.Arguments == externalTask.Arguments && 
                            taskInList.Name == externalTask.Name)
                        {
                            matching = true;
                        }
                        return matching;
                    });

                    if (alreadyExists == null)
                    {
                        _externalTasks.Add(externalTask);
                    }
                }
            }
        }
    }
}
