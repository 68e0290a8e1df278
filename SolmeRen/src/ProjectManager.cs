using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Fenlelio;
using Fenlelio.Controls;
using Fenlelio.SolmeRen.Templates;
using SolmeRen.ImportExport;
using SolmeRen.ItemPropertiesForm;
using SolmeRen.Station;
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
                MoveStationPathsToProjectPath();
                _taskManager = new TaskPaneTaskManager(_solmeRenPaths);
                _availableTasks = ReadAvailableTasks();
                Text = XmlUtilities.GetXmlAttribute(_projectDocument.DocumentElement, "name");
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
            UpdateItemMenuItems(node);
        }

        /// <summary>
        /// The menu items that act on the selected item are offered where they apply to it.
        /// </summary>
        private void UpdateItemMenuItems(SolmeRenNode node)
        {
            bool isDevice = node != null && node.XmlNode.Name == "FenlelioDevice";
            deleteToolStripMenuItem.Enabled = node != null && node.CanBeDeleted;
            renameToolStripMenuItem.Enabled = node != null && node.CanBeRenamed;
            propertiesToolStripMenuItem.Enabled = node != null && PropertiesForm.HasProperties(node.XmlNode);
            exportItemToolStripMenuItem.Enabled = node != null && XmlUtilities.GetXmlAttribute(node.XmlNode, "folder") != string.Empty;
            migrateDeviceToolStripMenuItem.Enabled = isDevice;
            importCidScdToolStripMenuItem.Enabled = isDevice && ProjectFileUtilities.DeviceSupports61850(node.XmlNode);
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
            // Mono activates on a double click in an empty part of a list, with nothing selected.
            if (itemListView.SelectedItems.Count == 0)
            {
                return;
            }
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
            if (taskPaneListView.SelectedItems.Count == 0)
            {
                return;
            }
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
                // The item's own commands follow its tasks.
                if (taskContextMenuStrip.Items.Count > 0)
                {
                    taskContextMenuStrip.Items.Add(new ToolStripSeparator());
                }
                foreach (ToolStripMenuItem item in new[] { renameToolStripMenuItem, deleteToolStripMenuItem, propertiesToolStripMenuItem })
                {
                    taskContextMenuStrip.Items.Add(new ToolStripMenuItem(item.Text, null, delegate { item.PerformClick(); }) { Enabled = item.Enabled });
                }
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

        #region Project items

        private void SaveProject()
        {
            XmlUtilities.WriteXmlFile(_projectDocument, _projectFileName);
        }

        /// <summary>
        /// A project opened away from the path it was made at (moved, or imported into another
        /// folder) points its station files at the files where it now stands.
        /// </summary>
        private void MoveStationPathsToProjectPath()
        {
            string savedPath = XmlUtilities.GetXmlAttribute(_projectDocument.DocumentElement, "projectPath");
            string projectPath = Path.GetFullPath(_projectFileName);
            if (savedPath != string.Empty && savedPath != projectPath)
            {
                foreach (string kpfFile in Directory.GetFiles(_solmeRenPaths.ProjectDirectory, "*.kpf", SearchOption.AllDirectories))
                {
                    ClassKpf.ReplaceAbsoluteFileReferences(kpfFile, Path.GetDirectoryName(savedPath), _solmeRenPaths.ProjectDirectory);
                }
                XmlUtilities.SetXmlAttribute(_projectDocument.DocumentElement, "projectPath", projectPath);
                SaveProject();
            }
        }

        /// <summary>
        /// Shows the selected tree node's items again, after they were added, removed or changed.
        /// </summary>
        private void RefreshSelectedTreeNode()
        {
            XmlTreeNode selected = (XmlTreeNode)projectTreeView.SelectedNode;
            selected.Nodes.Clear();
            AddChildTreeNodes(selected);
            selected.Expand();
            FillItemList(selected);
            FillTaskPane();
        }

        /// <summary>
        /// Adds the item that create makes under the selected tree node, and saves the project.
        /// </summary>
        private void InsertItem(Func<XmlNode, XmlNode> create)
        {
            try
            {
                if (create(((XmlTreeNode)projectTreeView.SelectedNode).XmlNode) != null)
                {
                    SaveProject();
                    RefreshSelectedTreeNode();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Inserting Item", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static string UniqueName(XmlNode parent, string name)
        {
            return ProjectFileUtilities.GetNextUniqueNodeName(parent, name);
        }

        private FormDeviceTemplateSelect CreateTemplateSelect()
        {
            FormDeviceTemplateSelect templateSelect = new FormDeviceTemplateSelect(SolmeRenPaths.TemplateDirectory, NodeTypes.GetNodeTypeConfiguration("FenlelioDevice").Features, SolmeRenPaths.CapabilitiesDirectory);
            templateSelect.StartPosition = FormStartPosition.CenterParent;
            return templateSelect;
        }

        /// <summary>
        /// A device made from a template takes the IED name its template's ICD gives.
        /// </summary>
        private void deviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FormDeviceTemplateSelect templateSelect = CreateTemplateSelect())
            {
                if (templateSelect.ShowDialog() == DialogResult.OK)
                {
                    DeviceTemplateMapping template = templateSelect.SelectedDevice;
                    string icdFile = Path.Combine(template.DevicePath, "device.icd");
                    string iedName = File.Exists(icdFile) ? SclFileUtilities.GetFirstIedNameFromSclFile(icdFile) : string.Empty;
                    InsertItem(parent => CreateProjectItem.CreateFenlelioDevice(_solmeRenPaths.ProjectDirectory, template, UniqueName(parent, "New Device"), iedName, parent));
                }
            }
        }

        private void thirdPartyDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Title = "Select the Device's ICD File";
                fileDialog.InitialDirectory = Properties.Settings.Default.DefaultProjectPath;
                fileDialog.Filter = "IEC 61850 Device Files (*.icd;*.cid)|*.icd;*.cid";
                fileDialog.RestoreDirectory = true;
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    string icdFile = fileDialog.FileName;
                    InsertItem(parent => CreateProjectItem.CreateThirdPartyDevice(_solmeRenPaths.ProjectDirectory, UniqueName(parent, Path.GetFileNameWithoutExtension(icdFile)),
                        SclFileUtilities.GetFirstIedNameFromSclFile(icdFile), icdFile, parent));
                }
            }
        }

        private void stationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertItem(parent => CreateProjectItem.CreateStation(_solmeRenPaths.ProjectDirectory, UniqueName(parent, "New Station"), parent));
        }

        private void folderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertItem(parent => CreateProjectItem.CreateFolder(UniqueName(parent, "New Folder"), parent));
        }

        private void importItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertItem(parent => new ImportItemFromZip(_solmeRenPaths, parent).ImportItem() ? parent.LastChild : null);
        }

        private void exportItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new ExportNodeToZip(_solmeRenPaths, SelectedNode.XmlNode).Export();
        }

        private void exportProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new ExportProject(_solmeRenPaths.ProjectDirectory).ExportToZipFile();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (itemListView.SelectedItems.Count == 1)
            {
                itemListView.SelectedItems[0].BeginEdit();
            }
            else if (projectTreeView.SelectedNode != null)
            {
                projectTreeView.SelectedNode.BeginEdit();
            }
        }

        private void projectTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            e.CancelEdit = !RenameItem(((XmlTreeNode)e.Node).XmlNode, e.Label);
        }

        /// <summary>
        /// An item that holds others is renamed in the tree too.
        /// </summary>
        private void itemListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            XmlNode node = ((XmlListViewItem)itemListView.Items[e.Item]).XmlNode;
            e.CancelEdit = !RenameItem(node, e.Label);
            foreach (XmlTreeNode child in projectTreeView.SelectedNode.Nodes)
            {
                if (!e.CancelEdit && child.XmlNode == node)
                {
                    child.Text = e.Label;
                }
            }
        }

        /// <summary>
        /// Renames an item, keeping the name of a station or of a device in its station's file in
        /// step. A name that is empty or that another item beside it has is refused.
        /// </summary>
        private bool RenameItem(XmlNode node, string newName)
        {
            bool renamed = false;
            string oldName = XmlUtilities.GetXmlAttribute(node, "name");
            string projectDirectory = _solmeRenPaths.ProjectDirectory;

            if (newName == null || newName == oldName)
            {
                // A cancelled edit or an unchanged name changes nothing.
            }
            else if (newName.Trim() == string.Empty)
            {
                MessageBox.Show("An item's name cannot be empty.", "Rename Item", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (string.Compare(newName, oldName, true) != 0 && node.ParentNode is XmlElement && ProjectFileUtilities.DoesNodeNameAlreadyExist(newName, node.ParentNode))
            {
                MessageBox.Show(string.Format("An item named \"{0}\" already exists here.", newName), "Rename Item", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (node.Name == "Station"
                ? RenameDeviceOrStationInKpf.RenameStationInKpfIfRequired(node, oldName, newName, projectDirectory)
                : RenameDeviceOrStationInKpf.RenameDeviceInKpfIfRequired(node, oldName, newName, ProjectFileUtilities.GetFullFilePath(projectDirectory, node), projectDirectory))
            {
                XmlUtilities.SetXmlAttribute(node, "name", newName);
                XmlUtilities.SetLastModifiedAttribute(node, DateTime.Now);
                SaveProject();
                renamed = true;
            }

            return renamed;
        }

        /// <summary>
        /// An item is not deleted while a task runs for it or for an item inside it. Its folders go
        /// with it: a device leaves its station's file, a station's devices are left with no
        /// station.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            XmlNode node = SelectedNode.XmlNode;
            string name = XmlUtilities.GetXmlAttribute(node, "name");

            if (_taskManager.IsAnyTaskActiveForNodeOrChildNodes(node) || SingleInstanceBackgroundTaskForm.IsTaskQueuedOrRunningForNodeOrChildren(node))
            {
                MessageBox.Show(string.Format("\"{0}\" cannot be deleted while a task runs for it or for an item inside it.", name), "Delete Item", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (MessageBox.Show(string.Format("Delete \"{0}\" and everything in it?", name), "Delete Item", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    DeleteItemFiles(node);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error Deleting Item", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                node.ParentNode.RemoveChild(node);
                SaveProject();
                if (((XmlTreeNode)projectTreeView.SelectedNode).XmlNode == node)
                {
                    projectTreeView.SelectedNode = projectTreeView.SelectedNode.Parent;
                }
                RefreshSelectedTreeNode();
            }
        }

        private void DeleteItemFiles(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                DeleteItemFiles(child);
            }

            string projectDirectory = _solmeRenPaths.ProjectDirectory;
            string kpfFile = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(projectDirectory, node);
            if (node.Name == "Station")
            {
                foreach (XmlNode device in ProjectFileUtilities.GetDevicesAssociatedWithStation(node))
                {
                    XmlUtilities.RemoveNamedAttribute(device, "station");
                }
            }
            else if (kpfFile != string.Empty && File.Exists(kpfFile))
            {
                ClassKpf.RemoveDeviceFromStation(kpfFile, XmlUtilities.GetXmlAttribute(node, "iedName"));
            }

            string folder = ProjectFileUtilities.GetFullDirectoryPath(projectDirectory, node);
            if (XmlUtilities.GetXmlAttribute(node, "folder") != string.Empty && Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            XmlNode node = SelectedNode.XmlNode;
            using (PropertiesForm propertiesForm = new PropertiesForm(node, _solmeRenPaths, _taskManager.IsSystemConfiguratorOpenForItem(node)))
            {
                propertiesForm.ShowDialog();
            }
            // A local station may be removed even when other changes were refused.
            SaveProject();
            RefreshSelectedTreeNode();
        }

        /// <summary>
        /// Imports a CID or SCD file as the device's own (local) station.
        /// </summary>
        private void importCidScdToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Title = "Import CID/SCD File";
                fileDialog.InitialDirectory = Properties.Settings.Default.DefaultProjectPath;
                fileDialog.Filter = "IEC 61850 Station Files (*.cid;*.scd)|*.cid;*.scd";
                fileDialog.RestoreDirectory = true;
                string kpfFile, stationFile;
                if (fileDialog.ShowDialog() == DialogResult.OK &&
                    LocalStation.ImportCidOrScdFileForDevice(SelectedNode.XmlNode, _solmeRenPaths, fileDialog.FileName, out kpfFile, out stationFile))
                {
                    SaveProject();
                    RefreshSelectedTreeNode();
                }
            }
        }

        /// <summary>
        /// Moves the device onto the chosen template, its settings carried over in the settings
        /// comparison; a migrated device records its new template.
        /// </summary>
        private void migrateDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            XmlNode node = SelectedNode.XmlNode;
            using (FormDeviceTemplateSelect templateSelect = CreateTemplateSelect())
            {
                if (templateSelect.ShowDialog() == DialogResult.OK)
                {
                    DeviceTemplateMapping template = templateSelect.SelectedDevice;
                    string deviceFolder = ProjectFileUtilities.GetFullDirectoryPath(_solmeRenPaths.ProjectDirectory, node);
                    if (DeviceMigration.MigrateDevice(deviceFolder, node, template, _solmeRenPaths.ProjectDirectory))
                    {
                        XmlUtilities.SetXmlAttribute(node, "templateName", template.TemplateName.FullName);
                        XmlUtilities.SetXmlAttribute(node, "templateRevision", template.TemplateRevision);
                        XmlUtilities.SetXmlAttribute(node, "templateVersion", template.TemplateVersion);
                        XmlUtilities.SetLastModifiedAttribute(node, DateTime.Now);
                    }
                    SaveProject();
                    RefreshSelectedTreeNode();
                }
            }
        }

        #endregion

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
