using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Fenlelio;
using Fenlelio.Controls;
using SolmeRen.SolmeRenTasks;
using SolmeRen.SolmeRenTasks.ExternalTasks;
using SolmeRen.SolmeRenTasks.InternalTasks;
using SolmeRen.StoreState;

namespace SolmeRen
{
    /// <summary>
    /// The window of one open project file: the tree of the project's containers, the list of the
    /// items inside the selected one, and the task pane with the tasks of the selected item.
    /// </summary>
    public partial class ProjectManager : Form
    {
#if DEBUG
        private const bool DEBUG_MODE = true;
#else
        private const bool DEBUG_MODE = false;
#endif

        private string _projectFileName;
        private XmlDocument _projectDocument;
        private SolmeRenPaths _solmeRenPaths;
        private TaskPaneTaskManager _taskManager;
        private ITaskPaneItem[] _availableTasks;
        private bool _listViewActive = true;

        /// <summary>
        /// Opens the project file. A file that cannot be read as a project is reported and leaves
        /// the form disposed.
        /// </summary>
        public ProjectManager(string rpfPath)
        {
            InitializeComponent();
            projectTreeView.ImageList = ImageLists.SmallImageList;
            itemListView.SmallImageList = ImageLists.SmallImageList;
            itemListView.LargeImageList = ImageLists.LargeImageList;
            taskPaneListView.SmallImageList = ImageLists.SmallImageList;

            _projectFileName = rpfPath;
            try
            {
                _projectDocument = new XmlDocument();
                _projectDocument.XmlResolver = null;
                _projectDocument.Load(rpfPath);
                if (_projectDocument.DocumentElement == null || _projectDocument.DocumentElement.Name != "Project")
                {
                    throw new InvalidDataException(string.Format("\"{0}\" is not a Cyteno Manager project file.", rpfPath));
                }

                _solmeRenPaths = new SolmeRenPaths(Path.GetDirectoryName(Path.GetFullPath(rpfPath)));
                _taskManager = new TaskPaneTaskManager(_solmeRenPaths);
                _availableTasks = ReadAvailableTasks();
                Text = CalmeNix.GetXmlAttribute(_projectDocument.DocumentElement, "name");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Opening Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Dispose();
            }
        }

        #region Public Properties

        public string ProjectFileName
        {
            get { return _projectFileName; }
        }

        /// <summary>
        /// True when the item list, rather than the tree, is the view the user works in.
        /// </summary>
        public bool ListViewActive
        {
            get { return _listViewActive; }
            set
            {
                _listViewActive = value;
                ActiveControl = value ? (Control)itemListView : projectTreeView;
            }
        }

        public ListViewState ListViewState
        {
            get { return itemListView.ListViewState; }
        }

        public TreeViewState TreeViewState
        {
            get { return projectTreeView.TreeViewState; }
        }

        public View ViewMode
        {
            get { return itemListView.View; }
            set { itemListView.View = value; }
        }

        public int TaskPaneSplitterPosition
        {
            get { return taskPaneSplitContainer.SplitterDistance; }
            set { taskPaneSplitContainer.SplitterDistance = value; }
        }

        public int TreeViewListViewSplitterPosition
        {
            get { return treeViewListViewSplitContainer.SplitterDistance; }
            set { treeViewListViewSplitContainer.SplitterDistance = value; }
        }

        #endregion

        #region Building the views

        /// <summary>
        /// The config's applications and internal tasks, kept in the same way: those marked
        /// removeIfNotFound only when found, debug tasks only in a debug build.
        /// </summary>
        private ITaskPaneItem[] ReadAvailableTasks()
        {
            XmlDocument configDocument = new XmlDocument();
            configDocument.Load(Path.Combine(SolmeRenPaths.ApplicationDirectory, Properties.Resources.ConfigFileName));
            InternalTaskMethods internalTaskMethods = new InternalTaskMethods();

            List<ITaskPaneItem> tasks = new List<ITaskPaneItem>();
            tasks.AddRange(new ExternalApplicationTaskNodes(configDocument, _solmeRenPaths, internalTaskMethods, DEBUG_MODE).TaskPaneNodes);
            foreach (XmlNode taskNode in configDocument.SelectNodes("//InternalTasks/InternalTask"))
            {
                InternalTaskNode internalTask = new InternalTaskNode(taskNode, _solmeRenPaths, internalTaskMethods);
                if ((internalTask.TaskFound || !internalTask.RemoveIfNotFound) && (!internalTask.IsDebugTask || DEBUG_MODE))
                {
                    tasks.Add(internalTask);
                }
            }
            return tasks.ToArray();
        }

        private void BuildProjectTree()
        {
            XmlElement projectNode = _projectDocument.DocumentElement;
            XmlTreeNode rootTreeNode = new XmlTreeNode(NodeTypes.GetNodeTypeConfiguration(projectNode.Name), projectNode, _availableTasks);
            AddChildTreeNodes(rootTreeNode);
            projectTreeView.Nodes.Add(rootTreeNode);
            rootTreeNode.Expand();
            projectTreeView.SelectedNode = rootTreeNode;
        }

        /// <summary>
        /// Only node types shown in the tree get a tree node; the rest appear in the list alone.
        /// </summary>
        private void AddChildTreeNodes(XmlTreeNode parent)
        {
            foreach (XmlNode child in parent.XmlNode.ChildNodes)
            {
                NodeType nodeType = NodeTypes.GetNodeTypeConfiguration(child.Name);
                if (child is XmlElement && nodeType != null && nodeType.ShowInTree)
                {
                    XmlTreeNode childTreeNode = new XmlTreeNode(nodeType, child, _availableTasks);
                    parent.Nodes.Add(childTreeNode);
                    AddChildTreeNodes(childTreeNode);
                }
            }
        }

        private void FillItemList(XmlTreeNode treeNode)
        {
            itemListView.BeginUpdate();
            itemListView.Items.Clear();
            foreach (XmlNode child in treeNode.XmlNode.ChildNodes)
            {
                NodeType nodeType = NodeTypes.GetNodeTypeConfiguration(child.Name);
                if (child is XmlElement && nodeType != null)
                {
                    itemListView.Items.Add(new XmlListViewItem(nodeType, child, _solmeRenPaths, _availableTasks));
                }
            }
            itemListView.Sort();
            itemListView.EndUpdate();
        }

        /// <summary>
        /// Shows the tasks of the selected list item, or of the selected tree node when no item is
        /// selected.
        /// </summary>
        private void FillTaskPane()
        {
            SolmeRenNode node = SelectedNode;
            taskPaneListView.BeginUpdate();
            taskPaneListView.Items.Clear();
            taskPaneListView.Groups.Clear();
            if (node != null)
            {
                taskPaneListView.Groups.AddRange(node.ListViewGroups);
                taskPaneListView.Items.AddRange(node.TaskPaneListViewItems);
            }
            taskPaneListView.EndUpdate();
        }

        private SolmeRenNode SelectedNode
        {
            get
            {
                SolmeRenNode node = null;
                if (itemListView.SelectedItems.Count == 1)
                {
                    node = ((XmlListViewItem)itemListView.SelectedItems[0]).SolmeRenNode;
                }
                else if (projectTreeView.SelectedNode != null)
                {
                    node = ((XmlTreeNode)projectTreeView.SelectedNode).SolmeRenNode;
                }
                return node;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The views are filled once the window exists: under Mono a list view whose window is
        /// made before its form's loses its column headers.
        /// </summary>
        private void ProjectManager_Load(object sender, EventArgs e)
        {
            ViewMode = View.Details;
            BuildProjectTree();
        }

        private void projectTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            FillItemList((XmlTreeNode)e.Node);
            FillTaskPane();
        }

        private void itemListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillTaskPane();
        }

        /// <summary>
        /// An item that holds others is opened in the tree; any other item runs its node type's
        /// default task.
        /// </summary>
        private void itemListView_ItemActivate(object sender, EventArgs e)
        {
            XmlListViewItem item = (XmlListViewItem)itemListView.SelectedItems[0];
            if (item.SolmeRenNode.NodeType.SupportsChildren)
            {
                foreach (XmlTreeNode child in projectTreeView.SelectedNode.Nodes)
                {
                    if (child.XmlNode == item.XmlNode)
                    {
                        projectTreeView.SelectedNode = child;
                        break;
                    }
                }
            }
            else
            {
                foreach (TaskPaneListViewItem task in item.SolmeRenNode.TaskPaneListViewItems)
                {
                    if (task.TaskPaneItem.Name == item.SolmeRenNode.NodeType.DefaultTask)
                    {
                        _taskManager.RunTask(task.TaskPaneItem, item.XmlNode);
                        break;
                    }
                }
            }
        }

        private void taskPaneListView_ItemActivate(object sender, EventArgs e)
        {
            TaskPaneListViewItem task = (TaskPaneListViewItem)taskPaneListView.SelectedItems[0];
            _taskManager.RunTask(task.TaskPaneItem, SelectedNode.XmlNode);
        }

        /// <summary>
        /// Lists the tasks of the item the menu was opened on; with none, no menu opens.
        /// </summary>
        private void taskContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            taskContextMenuStrip.Items.Clear();
            SolmeRenNode node = null;
            if (taskContextMenuStrip.SourceControl == projectTreeView && projectTreeView.SelectedNode != null)
            {
                node = ((XmlTreeNode)projectTreeView.SelectedNode).SolmeRenNode;
            }
            else if (taskContextMenuStrip.SourceControl == itemListView && itemListView.SelectedItems.Count == 1)
            {
                node = ((XmlListViewItem)itemListView.SelectedItems[0]).SolmeRenNode;
            }

            if (node != null)
            {
                taskContextMenuStrip.Items.AddRange(node.TaskItems);
                taskContextMenuStrip.Tag = node.XmlNode;
            }
            e.Cancel = taskContextMenuStrip.Items.Count == 0;
        }

        private void taskContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem is TaskToolStripMenuItem)
            {
                _taskManager.RunTask(((TaskToolStripMenuItem)e.ClickedItem).TaskPaneItem, (XmlNode)taskContextMenuStrip.Tag);
            }
        }

        private void projectTreeView_Enter(object sender, EventArgs e)
        {
            _listViewActive = false;
        }

        private void itemListView_Enter(object sender, EventArgs e)
        {
            _listViewActive = true;
        }

        private void viewModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewMode = (View)((ToolStripItem)sender).Tag;
        }

        /// <summary>
        /// A window closed along with the program is reopened at the next start.
        /// </summary>
        private void ProjectManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.MdiFormClosing)
            {
                RestoreOpenProjects.AddOpenProject(this);
            }
            _taskManager.CloseActiveTasks();
        }

        #endregion
    }
}
