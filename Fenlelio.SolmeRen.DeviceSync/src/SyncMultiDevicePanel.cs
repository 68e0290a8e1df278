/*
 * Shows devices in a checkable tree grouped by folder path, with a right-hand pane that hosts the
 * sync panel of whichever device node is selected. The Devices setter builds the tree through
 * AddDeviceToTree. Check changes spread up to folders and down to children. Two sets of toolbar
 * buttons are created here and handed to the host through properties. The group buttons first
 * validate the checked devices and uncheck any that have missing or clashing comms settings, are
 * disabled or are busy; each device that remains is then told to send or check status. One
 * splitter position is shared by every panel shown: BeforeSelect saves it and AfterSelect applies
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;

using Fenlelio.Comms.Utils;
using Fenlelio.SolmeRen.Templates.Properties;

namespace Fenlelio.SolmeRen.DeviceSync
{
    public class SyncMultiDevicePanel : UserControl
    {
        /// <summary>
        /// Keys under which the constructor registers the tree's status images in its ImageList;
        /// they are public, so other code can look images up by the same names.
        /// </summary>
        public const string KeyFolder = "Folder";
        public const string KeyUpToDate = "UpToDate";
        public const string KeyOutOfDate = "OutOfDate";
        public const string KeySyncing = "Syncing";
        public const string KeyFail = "Fail";
        public const string KeyNoComms = "NoComms";
        public const string KeySyncDisabled = "SyncDisabled";

        #region - Data -

        private SplitContainer SplitContainerDeviceTreeStatus;
        private TreeView TreeViewDevices;
        private SyncStatusPanel SyncStatusPanelDefault;

        /// <summary>
        /// Splitter distance carried from one shown status panel to the next. It starts at the
        /// default panel's designer value (233), is refreshed from the outgoing device panel in
        /// BeforeSelect, and is applied to the incoming panel in AfterSelect.
        /// </summary>
        private int m_SyncStatusPanelSplitterPosition;
        #endregion

        #region - Utility Functions/Routines -

        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose and only when it exists,
        /// then lets the base control dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a split container fills the control, the device tree sits in the
        /// 204-pixel left panel and the default status panel in the right. The tree shows
        /// checkboxes, keeps its selection highlighted when focus leaves (HideSelection false), and
        /// is wired to the check and selection handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            this.SplitContainerDeviceTreeStatus = new System.Windows.Forms.SplitContainer();
            this.TreeViewDevices = new System.Windows.Forms.TreeView();
            this.SyncStatusPanelDefault = new Fenlelio.SolmeRen.DeviceSync.SyncStatusPanel();
            this.SplitContainerDeviceTreeStatus.Panel1.SuspendLayout();
            this.SplitContainerDeviceTreeStatus.Panel2.SuspendLayout();
            this.SplitContainerDeviceTreeStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // SplitContainerDeviceTreeStatus
            // 
            this.SplitContainerDeviceTreeStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainerDeviceTreeStatus.Location = new System.Drawing.Point(0, 0);
            this.SplitContainerDeviceTreeStatus.Name = "SplitContainerDeviceTreeStatus";
            // 
            // SplitContainerDeviceTreeStatus.Panel1
            // 
            this.SplitContainerDeviceTreeStatus.Panel1.Controls.Add(this.TreeViewDevices);
            // 
            // SplitContainerDeviceTreeStatus.Panel2
            // 
            this.SplitContainerDeviceTreeStatus.Panel2.Controls.Add(this.SyncStatusPanelDefault);
            this.SplitContainerDeviceTreeStatus.Size = new System.Drawing.Size(828, 500);
            this.SplitContainerDeviceTreeStatus.SplitterDistance = 204;
            this.SplitContainerDeviceTreeStatus.TabIndex = 0;
            // 
            // TreeViewDevices
            // 
            this.TreeViewDevices.CheckBoxes = true;
            this.TreeViewDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeViewDevices.HideSelection = false;
            this.TreeViewDevices.Indent = 15;
            this.TreeViewDevices.ItemHeight = 16;
            this.TreeViewDevices.Location = new System.Drawing.Point(0, 0);
            this.TreeViewDevices.Name = "TreeViewDevices";
            this.TreeViewDevices.ShowNodeToolTips = true;
            this.TreeViewDevices.Size = new System.Drawing.Size(204, 500);
            this.TreeViewDevices.TabIndex = 0;
            this.TreeViewDevices.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewDevices_AfterCheck);
            this.TreeViewDevices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewDevices_AfterSelect);
            this.TreeViewDevices.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.TreeViewDevices_BeforeSelect);
            // 
            // SyncStatusPanelDefault
            // 
            this.SyncStatusPanelDefault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SyncStatusPanelDefault.Location = new System.Drawing.Point(0, 0);
            this.SyncStatusPanelDefault.Name = "SyncStatusPanelDefault";
            this.SyncStatusPanelDefault.Size = new System.Drawing.Size(620, 500);
            this.SyncStatusPanelDefault.SplitterDistance = 233;
            this.SyncStatusPanelDefault.TabIndex = 0;
            // 
            // SyncMultiDevicePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SplitContainerDeviceTreeStatus);
            this.Name = "SyncMultiDevicePanel";
            this.Size = new System.Drawing.Size(828, 500);
            this.SplitContainerDeviceTreeStatus.Panel1.ResumeLayout(false);
            this.SplitContainerDeviceTreeStatus.Panel2.ResumeLayout(false);
            this.SplitContainerDeviceTreeStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public SyncMultiDevicePanel()
            : base()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because only then does the default panel hold its
            // designer splitter distance.
            m_SyncStatusPanelSplitterPosition = SyncStatusPanelDefault.SplitterDistance;
            
            // The image list is built in code at 32-bit colour depth, so the alpha channel of the
            // resource icons is kept.
            TreeViewDevices.ImageList = new ImageList();
            TreeViewDevices.ImageList.ColorDepth = ColorDepth.Depth32Bit;
            TreeViewDevices.ImageList.Images.Add(KeyFolder, Resources.Folder_16x16);
            TreeViewDevices.ImageList.Images.Add(KeyUpToDate, Resources.RoundLightGreen_16x16);
            TreeViewDevices.ImageList.Images.Add(KeyOutOfDate, Resources.RoundLightRed_16x16);
            TreeViewDevices.ImageList.Images.Add(KeySyncing, Resources.StatusSync_16x16);
            TreeViewDevices.ImageList.Images.Add(KeyFail, Resources.StatusFail_16x16);
            TreeViewDevices.ImageList.Images.Add(KeyNoComms, Resources.CommsSettings_16x16);
            TreeViewDevices.ImageList.Images.Add(KeySyncDisabled, Resources.SyncForbidden_16x16);

            // Each button is built with its text, image and click handler, but none is placed on a
            // strip here; a host reaches them through the ToolStripItems properties.
            m_ButtonAllDevicesSendChanges = new ToolStripButton("Send Changes", Resources.SendToDevice_24x24, ButtonAllDevicesSendChanges_Click);
            m_ButtonAllDevicesSendEntireProject = new ToolStripButton("Send Entire Project", Resources.SendToDevice_24x24, ButtonAllDevicesSendEntireProject_Click);
            m_ButtonAllDevicesCheckStatus = new ToolStripButton("Check Status", Resources.RoundLightGreen_16x16, ButtonAllDevicesCheckStatus_Click);
            
            m_ButtonSelectedDeviceCommsSettings = new ToolStripButton("Comms Settings", Resources.CommsSettings_24x24, ButtonSelectedDeviceCommsSettings_Click);
            m_ButtonSelectedDeviceRestart = new ToolStripButton("Restart", Resources.RestartDevice_24x24, ButtonSelectedDeviceRestart_Click);
            m_ButtonSelectedDeviceCancel = new ToolStripButton("Cancel", Resources.RoundLightRed_16x16, ButtonSelectedDeviceCancel_Click);
        }
        /// <summary>
        /// Walks Device.Folders as a path from the root. At each level it reuses a FolderTreeNode
        /// whose text matches exactly (case-sensitive), otherwise creates one, then descends into
        /// it. For example, {"Site","Line1"} followed by {"Site","Line2"} gives one "Site" folder
        /// with two subfolders. An empty Folders array puts the device at the root. Duplicate
        /// devices are never merged; each call adds a new device node.
        /// </summary>
        private void AddDeviceToTree(DeviceDataForSync Device)
        {
            TreeNodeCollection CurrentNodeCollection = TreeViewDevices.Nodes;

            string[] Folders = Device.Folders;

            for (int iFolder = 0; iFolder < Folders.Length; iFolder++)
            {
                string CurrentFolder = Folders[iFolder];
                FolderTreeNode Folder = null;

                // Only folder nodes are matched, so a device node whose text equals the folder
                // name does not stop a folder from being created beside it.
                foreach (TreeNode Node in CurrentNodeCollection)
                {
                    if (Node is FolderTreeNode)
                    {
                        if (Node.Text == CurrentFolder)
                        {
                            Folder = (FolderTreeNode)Node;
                            break;
                        }
                    }
                }

                if (Folder == null)
                {
                    Folder = new FolderTreeNode(CurrentFolder);
                    CurrentNodeCollection.Add(Folder);
                }

                CurrentNodeCollection = Folder.Nodes;
            }

            DeviceTreeNode DeviceNode = new DeviceTreeNode(Device);

            // Leaves the current selection alone unless this device carries the SelectedDevice
            // flag.
            TreeViewDevices.SelectedNode = (Device.SelectedDevice) ? DeviceNode : TreeViewDevices.SelectedNode;

            // Lets a change in this device's sync state refresh the enabled state of the toolbar
            // buttons.
            DeviceNode.DeviceSyncPanel.SyncStateChangedEvent += new SyncStateChangedEventHandler(DeviceSyncPanel_SyncStateChangedEvent);
            CurrentNodeCollection.Add(DeviceNode);
            // The panel is added to the right pane at once; AfterSelect later clears the pane and
            // puts back only the selected node's panel.
            SplitContainerDeviceTreeStatus.Panel2.Controls.Add(DeviceNode.DeviceSyncPanel);
            DeviceNode.DeviceSyncPanel.Show();
        }
        /// <summary>
        /// Single-device buttons need a selected device node whose sync has not started. Cancel
        /// needs a selected device that is busy. Group buttons need at least one checked device
        /// node anywhere in the tree.
        /// </summary>
        private void EnableDisableToolStripItems()
        {
            DeviceTreeNode DeviceTreeNode = GetSelectedDeviceTreeNode();

            bool EnableSingleItems = DeviceTreeNode != null;
            bool EnableGroupItems = true;
            EnableGroupItems = GetCheckedDeviceTreeNodes().Count > 0;

            if (EnableSingleItems)
            {
                EnableSingleItems &= DeviceTreeNode.DeviceSyncPanel.SyncState.StartEndState != SyncStateHolder.eStartEndStates.SyncStarted;
            }

            m_ButtonSelectedDeviceCommsSettings.Enabled = EnableSingleItems;
            m_ButtonSelectedDeviceCancel.Enabled = DeviceTreeNode != null && DeviceTreeNode.DeviceSyncPanel.DeviceBusy;
            m_ButtonSelectedDeviceRestart.Enabled = EnableSingleItems;

            m_ButtonAllDevicesSendChanges.Enabled = EnableGroupItems;
            m_ButtonAllDevicesSendEntireProject.Enabled = EnableGroupItems;
            m_ButtonAllDevicesCheckStatus.Enabled = EnableGroupItems;
        }
        /// <summary>
        /// Returns null both when nothing is selected and when a folder is selected.
        /// </summary>
        private DeviceTreeNode GetSelectedDeviceTreeNode()
        {
            if (TreeViewDevices.SelectedNode != null && TreeViewDevices.SelectedNode is DeviceTreeNode)
            {
                return (DeviceTreeNode)TreeViewDevices.SelectedNode;
            }

            return null;
        }
        /// <summary>
        /// Sets each ancestor checked only when all of its children are checked, recursing until
        /// Parent is null above the root. For example, a folder holding one checked and one
        /// unchecked device becomes unchecked. The caller detaches AfterCheck first, so these
        /// assignments do not re-enter the handler.
        /// </summary>
        private void HandleCheckStateUp(TreeNode CurrentNode)
        {
            bool NodeChecked = true;

            if (CurrentNode != null)
            {
                foreach (TreeNode Node in CurrentNode.Nodes)
                {
                    NodeChecked &= Node.Checked;
                }

                CurrentNode.Checked = NodeChecked;

                HandleCheckStateUp(CurrentNode.Parent);
            }
        }
        /// <summary>
        /// Copies a node's checked state to every descendant, depth first, so checking a folder
        /// checks all devices beneath it.
        /// </summary>
        private void HandleCheckStateDown(TreeNode CurrentNode)
        {
            foreach (TreeNode CurrentNodeChild in CurrentNode.Nodes)
            {
                CurrentNodeChild.Checked = CurrentNode.Checked;

                HandleCheckStateDown(CurrentNodeChild);
            }
        }

        /// <summary>
        /// Passed to each device panel when sending changes, sending the whole project or checking
        /// status.
        /// </summary>
        public string SolmeRenInstallDirectory
        {
            get
            {
                return m_SolmeRenInstallDirectory;
            }
            set
            {
                m_SolmeRenInstallDirectory = value;
            }
        }
        /// <summary>
        /// Write-only. The tree is rebuilt from scratch and all nodes are expanded; additions are
        /// batched between BeginUpdate and EndUpdate so the tree is not redrawn for each one.
        /// </summary>
        public List<DeviceDataForSync> Devices
        {
            set
            {
                TreeViewDevices.Nodes.Clear();

                TreeViewDevices.BeginUpdate();
                foreach (DeviceDataForSync Device in value)
                {
                    AddDeviceToTree(Device);
                }
                
                // A lone device that ended up selected is pre-checked, so the group buttons work
                // without the user ticking it; with several devices nothing is pre-checked. This
                // assignment raises AfterCheck, which also checks its parent folders.
                if (value.Count == 1 && TreeViewDevices.SelectedNode is DeviceTreeNode) 
                {
                    TreeViewDevices.SelectedNode.Checked = true;
                }

                TreeViewDevices.ExpandAll();
                TreeViewDevices.EndUpdate();
            }
        }
        #endregion

        /// <summary>
        /// True only when the selected node is a device node; a selected folder gives false.
        /// </summary>
        public bool DeviceSelected
        {
            get
            {
                bool DeviceSelected = false;

                if (TreeViewDevices.SelectedNode != null && TreeViewDevices.SelectedNode is DeviceTreeNode)
                {
                    DeviceSelected = true;
                }

                return DeviceSelected;
            }
        }

        #region - Data -
        private string m_SolmeRenInstallDirectory;

        private ToolStripButton m_ButtonAllDevicesSendChanges;
        private ToolStripButton m_ButtonAllDevicesSendEntireProject;
        private ToolStripButton m_ButtonAllDevicesCheckStatus;

        private ToolStripButton m_ButtonSelectedDeviceCommsSettings;
        private ToolStripButton m_ButtonSelectedDeviceRestart;
        private ToolStripButton m_ButtonSelectedDeviceCancel;
        #endregion

        /// <summary>
        /// Builds a new list on every call, but it always holds the same three button instances,
        /// which act on the checked devices.
        /// </summary>
        public List<ToolStripItem> ToolStripItemsCheckedDevices
        {
            get
            {
                List<ToolStripItem> Items = new List<ToolStripItem>();

                Items.Add(m_ButtonAllDevicesSendChanges);
                Items.Add(m_ButtonAllDevicesSendEntireProject);
                Items.Add(m_ButtonAllDevicesCheckStatus);

                return Items;
            }
        }

        /// <summary>
        /// Same pattern for the three buttons that act on the single selected device.
        /// </summary>
        public List<ToolStripItem> ToolStripItemsSelectedDevice
        {
            get
            {
                List<ToolStripItem> Items = new List<ToolStripItem>();

                Items.Add(m_ButtonSelectedDeviceCommsSettings);
                Items.Add(m_ButtonSelectedDeviceRestart);
                Items.Add(m_ButtonSelectedDeviceCancel);

                return Items;
            }
        }
        /// <summary>
        /// Scans every device node in the tree each call and stops at the first whose panel reports
        /// itself busy.
        /// </summary>
        public bool SyncInProgress
        {
            get
            {
                bool IsSyncInProgress = false;

                foreach (DeviceTreeNode CurrentDeviceNode in GetListOfDeviceNodes())
                {
                    if (CurrentDeviceNode.DeviceSyncPanel.DeviceBusy)
                    {
                        IsSyncInProgress = true;
                        break;
                    }
                }

                return IsSyncInProgress;
            }
        }

        #region Validation Functions

        /// <summary>
        /// Unchecks each checked device that fails a test and returns true if any were unchecked.
        /// Tests run in order: settings present, settings not already claimed by an earlier checked
        /// device in this pass, then DeviceIsClearToSync. The list is taken before the loop, so
        /// unchecking a node (which fires AfterCheck and updates its folders) does not disturb the
        /// iteration. For example, with two checked UDP devices on the same IP, the first in tree
        /// order keeps the IP and the second is unchecked.
        /// </summary>
        private bool CreateValidSubsetOfCheckedDevices()
        {
            bool IncompleteConfigurationDetected = false;

            RelayCommsSettings CommsSettings;
            List<IPAddress> DeviceIPFound = new List<IPAddress>();
            List<uint> DeviceSerialPortsFound = new List<uint>();

            List<DeviceTreeNode> CheckedDeviceTreeNodes = GetCheckedDeviceTreeNodes();

            foreach (DeviceTreeNode CurrentDeviceTreeNode in CheckedDeviceTreeNodes)
            {
                CommsSettings = CurrentDeviceTreeNode.DeviceSyncPanel.CommsSettings;

                if (CommsSettings == null)
                {
                    CurrentDeviceTreeNode.Checked = false;
                    IncompleteConfigurationDetected = true;
                    continue;
                }
                else if (CommsSettingsAlreadySeen(CommsSettings, DeviceIPFound, DeviceSerialPortsFound))
                {
                    CurrentDeviceTreeNode.Checked = false;
                    IncompleteConfigurationDetected = true;
                    continue;
                }

                if (!DeviceIsClearToSync(CurrentDeviceTreeNode))
                {
                    CurrentDeviceTreeNode.Checked = false;
                    IncompleteConfigurationDetected = true;
                    continue;
                }
            }

            return IncompleteConfigurationDetected;
        }
        /// <summary>
        /// Records the UDP IP address or serial port number of each device seen and returns true
        /// when one repeats. IP addresses compare by value through IPAddress.Equals. Settings in
        /// any other comms mode are never reported as a clash.
        /// </summary>
        private bool CommsSettingsAlreadySeen(RelayCommsSettings CommsSettings, List<IPAddress> SeenIP, List<uint> SeenComm)
        {
            if (CommsSettings.ActiveCommsMode == RelayCommsSettings.eActiveCommsMode.UDP)
            {
                if (SeenIP.Contains(CommsSettings.UdpSettings.DeviceIPAddress))
                {
                    return true;
                }

                SeenIP.Add(CommsSettings.UdpSettings.DeviceIPAddress);
            }
            if (CommsSettings.ActiveCommsMode == RelayCommsSettings.eActiveCommsMode.Serial)
            {
                if (SeenComm.Contains(CommsSettings.SerialSettings.CommPort))
                {
                    return true;
                }

                SeenComm.Add(CommsSettings.SerialSettings.CommPort);
            }
            return false;
        }
        /// <summary>
        /// Fails when sync is disabled for the device, when its own panel is busy, or when another
        /// device in the tree with the same comms mode and the same IP or serial port is busy,
        /// whether or not that device is checked. Once a check fails, the later checks are skipped,
        /// so FailReason holds the first reason found. If either side has no comms settings, that
        /// pair is not compared.
        /// </summary>
        private bool DeviceIsClearToSync(DeviceTreeNode DeviceToSync, out string FailReason)
        {
            bool CheckedDeviceIsClearToSync = true;
            FailReason = string.Empty;

            //Not enabled
            if (!DeviceToSync.DeviceData.SyncEnabled)
            {
                CheckedDeviceIsClearToSync = false;
                FailReason = string.Format("Synchronization has been disabled for this device.\nReason: {0}", DeviceToSync.DeviceData.SyncDisabledReason);
            }

            //Already busy
            if (DeviceToSync.DeviceSyncPanel.DeviceBusy && CheckedDeviceIsClearToSync)
            {
                CheckedDeviceIsClearToSync = false;
                FailReason = "Device is already synchronizing.";
            }

            //Compare with others
            bool DevicesConflict;
            
            if (CheckedDeviceIsClearToSync)
            {
                foreach (DeviceTreeNode CurrentDeviceTreeNode in GetListOfDeviceNodes())
                {
                    if (CurrentDeviceTreeNode != DeviceToSync && DeviceToSync.DeviceSyncPanel.CommsSettings != null &&
                        CurrentDeviceTreeNode.DeviceSyncPanel.CommsSettings != null)
                    {
                        DevicesConflict = false;

                        // UDP clash: both devices use UDP, share a device IP address and the other
                        // device is busy.
                        DevicesConflict = CurrentDeviceTreeNode.DeviceSyncPanel.CommsSettings.ActiveCommsMode == DeviceToSync.DeviceSyncPanel.CommsSettings.ActiveCommsMode &&
                                            CurrentDeviceTreeNode.DeviceSyncPanel.CommsSettings.ActiveCommsMode == RelayCommsSettings.eActiveCommsMode.UDP &&
                                            object.Equals(CurrentDeviceTreeNode.DeviceSyncPanel.CommsSettings.UdpSettings.DeviceIPAddress, DeviceToSync.DeviceSyncPanel.CommsSettings.UdpSettings.DeviceIPAddress) &&
                                            CurrentDeviceTreeNode.DeviceSyncPanel.DeviceBusy;
                        // Serial clash, ORed with the UDP result: both devices use serial on the
                        // same port number and the other device is busy.
                        DevicesConflict |= CurrentDeviceTreeNode.DeviceSyncPanel.CommsSettings.ActiveCommsMode == DeviceToSync.DeviceSyncPanel.CommsSettings.ActiveCommsMode &&
                                            CurrentDeviceTreeNode.DeviceSyncPanel.CommsSettings.ActiveCommsMode == RelayCommsSettings.eActiveCommsMode.Serial &&
                                            CurrentDeviceTreeNode.DeviceSyncPanel.CommsSettings.SerialSettings.CommPort == DeviceToSync.DeviceSyncPanel.CommsSettings.SerialSettings.CommPort &&
                                            CurrentDeviceTreeNode.DeviceSyncPanel.DeviceBusy;
                        if (DevicesConflict)
                        {
                            CheckedDeviceIsClearToSync = false;
                            FailReason = "Device shares communication settings with a device which is already synchronizing.";
                            break;
                        }
                    }
                }
            }

            return CheckedDeviceIsClearToSync;
        }
        /// <summary>
        /// Overload for callers that only need the yes/no answer and discard the reason.
        /// </summary>
        private bool DeviceIsClearToSync(DeviceTreeNode DeviceToSync)
        {
            string Dummy;
            return DeviceIsClearToSync(DeviceToSync, out Dummy);
        }
        /// <summary>
        /// Returns the checked devices that should be acted on. If validation unchecked nothing,
        /// the checked list is returned unchanged without a prompt. If some were unchecked but
        /// others remain, the user is asked, and Cancel yields an empty list. If none remain, the
        /// user is told and the list is empty. Callers act on whatever is returned, so an empty
        /// list means nothing is sent.
        /// </summary>
        private List<DeviceTreeNode> CreateValidSubsetOfCheckedDevicesAskUser()
        {
            // Single list of reasons shown in both dialogs; it does not say which reason applied
            // to which device.
            string FailCauses = "    No communication settings defined.\n" +
                                "    Defined communication settings clash with another device.\n" +
                                "    Device is already in use.\n" +
                                "    Synchronization was disabled for device as the configuration is not in a valid state.";

            List<DeviceTreeNode> CheckedDeviceTreeNodes = GetCheckedDeviceTreeNodes();

            if (CreateValidSubsetOfCheckedDevices())
            {
                //Some unchecked

                CheckedDeviceTreeNodes = GetCheckedDeviceTreeNodes();

                if (CheckedDeviceTreeNodes.Count > 0)
                {
                    DialogResult Result = MessageBox.Show(string.Format("Some devices have been unchecked.\n\nReasons which cause a device to be unchecked:\n{0}\n\nContinue with checked devices?", FailCauses),
                                                            "Unchecked Devices",
                                                            MessageBoxButtons.OKCancel,
                                                            MessageBoxIcon.Question);

                    if (Result == System.Windows.Forms.DialogResult.Cancel || Result == System.Windows.Forms.DialogResult.No)
                    {
                        CheckedDeviceTreeNodes.Clear();
                    }
                }
                else
                {
                    MessageBox.Show(string.Format("All devices have been unchecked.\n\nReasons which cause a device to be unchecked:\n{0}",FailCauses),
                                    "Unchecked Devices",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                    CheckedDeviceTreeNodes.Clear();
                }
            }

            
            return CheckedDeviceTreeNodes;
        }

        #endregion

        #region Tree Searching 

        /// <summary>
        /// Flattens the whole tree, folders and devices alike, into one list.
        /// </summary>
        private List<TreeNode> GetListOfTreeNodes()
        {
            List<TreeNode> TreeNodes = new List<TreeNode>();

            GetListOfTreeNodes(TreeViewDevices.Nodes, TreeNodes);

            return TreeNodes;
        }
        /// <summary>
        /// Keeps only device nodes, in the same order as the full tree.
        /// </summary>
        private List<DeviceTreeNode> GetListOfDeviceNodes()
        {
            List<DeviceTreeNode> DeviceTreeNodes = new List<DeviceTreeNode>();

            foreach (TreeNode CurrentNode in GetListOfTreeNodes())
            {
                if (CurrentNode is DeviceTreeNode)
                {
                    DeviceTreeNodes.Add((DeviceTreeNode)CurrentNode);
                }
            }

            return DeviceTreeNodes;
        }
        /// <summary>
        /// Pre-order walk: each node is added before its children, so list order matches the
        /// top-to-bottom order shown in the tree.
        /// </summary>
        private void GetListOfTreeNodes(TreeNodeCollection Nodes, List<TreeNode> FoundNodes)
        {
            foreach (TreeNode CurrentNode in Nodes)
            {
                FoundNodes.Add(CurrentNode);

                GetListOfTreeNodes(CurrentNode.Nodes, FoundNodes);
            }
        }
        /// <summary>
        /// Checked state of folders is ignored; only device nodes that are themselves checked are
        /// returned.
        /// </summary>
        private List<DeviceTreeNode> GetCheckedDeviceTreeNodes()
        {
            List<DeviceTreeNode> CheckedDeviceTreeNodes = new List<DeviceTreeNode>();

            foreach(DeviceTreeNode CurrentNode in GetListOfDeviceNodes())
            {
                if (CurrentNode.Checked)
                {
                    CheckedDeviceTreeNodes.Add(CurrentNode);
                }
            }

            return CheckedDeviceTreeNodes;
        }
        /// <summary>
        /// Collects every device node whose panel reports it is busy, checked or not.
        /// </summary>
        private List<DeviceTreeNode> GetBusyDevices()
        {
            List<DeviceTreeNode> BusyDevices = new List<DeviceTreeNode>();

            foreach (DeviceTreeNode CurrentNode in GetListOfDeviceNodes())  
            {
                if (CurrentNode.DeviceSyncPanel.DeviceBusy)
                {
                    BusyDevices.Add(CurrentNode);
                }
            }

            return BusyDevices;
        }

        #endregion

        #region - Event Handlers -

        /// <summary>
        /// Clear removes the controls without disposing them, so each device's panel can be shown
        /// again on a later selection. A device node shows its own panel; a folder shows the shared
        /// default panel. Either way the saved splitter position is applied, and the buttons are
        /// refreshed.
        /// </summary>
        private void TreeViewDevices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SplitContainerDeviceTreeStatus.Panel2.Controls.Clear();
            if (e.Node is DeviceTreeNode)
            {
                DeviceTreeNode DeviceNode = (DeviceTreeNode)e.Node;

                DeviceNode.DeviceSyncPanel.Dock = DockStyle.Fill;
                SplitContainerDeviceTreeStatus.Panel2.Controls.Add(DeviceNode.DeviceSyncPanel);
                DeviceNode.DeviceSyncPanel.SplitterDistance = m_SyncStatusPanelSplitterPosition;
            }
            else if (e.Node is FolderTreeNode)
            {
                SplitContainerDeviceTreeStatus.Panel2.Controls.Add(SyncStatusPanelDefault);
                SyncStatusPanelDefault.SplitterDistance = m_SyncStatusPanelSplitterPosition;
            }
            EnableDisableToolStripItems();
        }
        /// <summary>
        /// Saves the splitter distance of the device panel about to be hidden, so the next panel
        /// opens at the same split. When a folder is being left, the default panel's splitter is
        /// not saved.
        /// </summary>
        private void TreeViewDevices_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            TreeView tv = (TreeView)sender;

            if (tv.SelectedNode != null && tv.SelectedNode is DeviceTreeNode)
            {
                m_SyncStatusPanelSplitterPosition = ((DeviceTreeNode)tv.SelectedNode).DeviceSyncPanel.SplitterDistance;
            }
        }
        /// <summary>
        /// The local TreeView shadows the field but refers to the same control. Ancestors are
        /// updated from the new sibling states and descendants take this node's state; then the
        /// buttons are refreshed before the handler is attached again.
        /// </summary>
        private void TreeViewDevices_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeView TreeViewDevices = (TreeView)sender;

            //Stop the event being fired while elements in tree are updated to reflect the user selection
            TreeViewDevices.AfterCheck -= TreeViewDevices_AfterCheck;

            HandleCheckStateUp(e.Node.Parent);
            HandleCheckStateDown(e.Node);

            EnableDisableToolStripItems();

            TreeViewDevices.AfterCheck += TreeViewDevices_AfterCheck;
        }

        /// <summary>
        /// The final assignment leaves every root unchecked, and that change is what carries the
        /// unchecked state down to the nodes beneath.
        /// </summary>
        private void ButtonCheckNone_Click(object sender, EventArgs e)
        {
            //For each top level Node, set Checked true then false
            //This is required to update the nodes underneath it correctly
            foreach (TreeNode Node in TreeViewDevices.Nodes)
            {
                Node.Checked = true;
                Node.Checked = false;
            }
        }
        /// <summary>
        /// Mirror of the clear-all handler: the final assignment leaves every root checked, and
        /// that change is what carries the checked state down to all nodes beneath.
        /// </summary>
        private void ButtonCheckAllDevices_Click(object sender, EventArgs e)
        {
            foreach (TreeNode Node in TreeViewDevices.Nodes)
            {
                Node.Checked = false;
                Node.Checked = true;
            }
        }
        /// <summary>
        /// Each validated device is handed the install directory in tree order; no more is done
        /// here after each call.
        /// </summary>
        private void ButtonAllDevicesSendChanges_Click(object sender, System.EventArgs e)
        {
            foreach (DeviceTreeNode CurrentDeviceTreeNode in CreateValidSubsetOfCheckedDevicesAskUser())
            {
                CurrentDeviceTreeNode.DeviceSyncPanel.SendChanges(m_SolmeRenInstallDirectory);
            }
        }
        /// <summary>
        /// Same flow as Send Changes, but asks each validated device's panel to send the whole
        /// project.
        /// </summary>
        private void ButtonAllDevicesSendEntireProject_Click(object sender, EventArgs e)
        {
            foreach (DeviceTreeNode CurrentDeviceTreeNode in CreateValidSubsetOfCheckedDevicesAskUser())
            {
                CurrentDeviceTreeNode.DeviceSyncPanel.SendEntireProject(m_SolmeRenInstallDirectory);
            }
        }
        /// <summary>
        /// Same validation flow, asking each validated device's panel to check its status.
        /// </summary>
        private void ButtonAllDevicesCheckStatus_Click(object sender, EventArgs e)
        {
            foreach (DeviceTreeNode CurrentDeviceTreeNode in CreateValidSubsetOfCheckedDevicesAskUser())
            {
                CurrentDeviceTreeNode.DeviceSyncPanel.CheckStatus(m_SolmeRenInstallDirectory);
            }
        }

        /// <summary>
        /// After the panel's settings are edited, the node's display is refreshed from them and the
        /// device data is given the panel's current settings, so both stay in line with the panel.
        /// </summary>
        private void ButtonSelectedDeviceCommsSettings_Click(object sender, EventArgs e)
        {
            if (DeviceSelected)
            {
                DeviceTreeNode CurrentDevice = (DeviceTreeNode)TreeViewDevices.SelectedNode;

                CurrentDevice.DeviceSyncPanel.SetCommsSettings();

                CurrentDevice.SetNodeFromCommsSettings();
                CurrentDevice.DeviceData.CommsSettings = CurrentDevice.DeviceSyncPanel.CommsSettings;
            }
        }

        /// <summary>
        /// Cancelling is passed to the panel only while the selected device is busy.
        /// </summary>
        private void ButtonSelectedDeviceCancel_Click(object sender, EventArgs e)
        {
            if (DeviceSelected)
            {
                DeviceTreeNode CurrentDevice = (DeviceTreeNode)TreeViewDevices.SelectedNode;

                if (CurrentDevice.DeviceSyncPanel.DeviceBusy)
                {
                    CurrentDevice.DeviceSyncPanel.CancelTasks();
                }
            }
        }
        /// <summary>
        /// Restart is skipped while the selected device is busy, matching the button's disabled
        /// state during a started sync.
        /// </summary>
        private void ButtonSelectedDeviceRestart_Click(object sender, EventArgs e)
        {
            if (DeviceSelected)
            {
                DeviceTreeNode CurrentDevice = (DeviceTreeNode)TreeViewDevices.SelectedNode;

                if (!CurrentDevice.DeviceSyncPanel.DeviceBusy)
                {
                    CurrentDevice.DeviceSyncPanel.RestartDevice();
                }
            }
        }

        /// <summary>
        /// Refreshes the buttons whenever any device panel changes sync state, for example enabling
        /// Cancel while the selected device is busy.
        /// </summary>
        private void DeviceSyncPanel_SyncStateChangedEvent(object sender, SyncStateChangedEventArgs e)
        {
            EnableDisableToolStripItems();
        }

        #endregion
    }
}
