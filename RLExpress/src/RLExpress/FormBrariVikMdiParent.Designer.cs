namespace RLExpress
{
    partial class FormBrariVikMdiParent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBrariVikMdiParent));
            this.MenuStripMainMDI = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemNew = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileSelectDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEditCut = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEditCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEditPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEditDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemEditSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEditSelectNone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemView = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemViewLogicInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemViewObjectProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemViewProjectTree = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemCloseDiagramTab = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemViewZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemViewZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemViewZoomReset = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemViewZoomDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemViewZoomDiagram = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemViewZoomSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemHelpManual = new System.Windows.Forms.ToolStripMenuItem();
            this.PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.ToolStripMerge = new System.Windows.Forms.ToolStrip();
            this.ToolButtonNewDiagram = new System.Windows.Forms.ToolStripButton();
            this.ToolButtonSelectDevice = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolButtonShowHideOutput = new System.Windows.Forms.ToolStripButton();
            this.ToolButtonShowHideProperties = new System.Windows.Forms.ToolStripButton();
            this.ToolButtonShowHideTree = new System.Windows.Forms.ToolStripButton();
            this.SplitterProjectTree = new System.Windows.Forms.Splitter();
            this.SplitterMessages = new System.Windows.Forms.Splitter();
            this.SplitterProperties = new System.Windows.Forms.Splitter();
            this.TabControlDiagrams = new RLExpress.MainTab.TabControlBrariVik();
            this.ListBoxMessages = new RLExpress.MessageWindow.MessageList();
            this.TreeViewProjectExplorer = new RLExpress.ProjectTree.BrariVikProjectTree();
            this.MenuStripMainMDI.SuspendLayout();
            this.ToolStripMerge.SuspendLayout();
            this.SuspendLayout();
            // 
            // MenuStripMainMDI
            // 
            this.MenuStripMainMDI.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.MenuItemEdit,
            this.MenuItemView,
            this.MenuItemHelp});
            this.MenuStripMainMDI.Location = new System.Drawing.Point(0, 0);
            this.MenuStripMainMDI.Name = "MenuStripMainMDI";
            this.MenuStripMainMDI.Size = new System.Drawing.Size(1000, 24);
            this.MenuStripMainMDI.TabIndex = 1;
            this.MenuStripMainMDI.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemNew,
            this.MenuItemFileSelectDevice,
            this.MenuItemFileSave,
            this.toolStripMenuItem1,
            this.MenuItemExit});
            this.fileToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.fileToolStripMenuItem.MergeIndex = 0;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // MenuItemNew
            // 
            this.MenuItemNew.Image = global::RLExpress.Properties.Resources.AddDocument_Menu;
            this.MenuItemNew.Name = "MenuItemNew";
            this.MenuItemNew.ShortcutKeyDisplayString = "";
            this.MenuItemNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.MenuItemNew.Size = new System.Drawing.Size(200, 22);
            this.MenuItemNew.Text = "&New Diagram";
            this.MenuItemNew.Click += new System.EventHandler(this.MenuItemNew_Click);
            // 
            // MenuItemFileSelectDevice
            // 
            this.MenuItemFileSelectDevice.Image = global::RLExpress.Properties.Resources.Device_16x16;
            this.MenuItemFileSelectDevice.Name = "MenuItemFileSelectDevice";
            this.MenuItemFileSelectDevice.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.MenuItemFileSelectDevice.Size = new System.Drawing.Size(200, 22);
            this.MenuItemFileSelectDevice.Text = "Select Device...";
            this.MenuItemFileSelectDevice.Click += new System.EventHandler(this.ToolButtonSelectDevice_Click);
            // 
            // MenuItemFileSave
            // 
            this.MenuItemFileSave.Image = global::RLExpress.Properties.Resources.Save_Menu;
            this.MenuItemFileSave.Name = "MenuItemFileSave";
            this.MenuItemFileSave.ShortcutKeyDisplayString = "";
            this.MenuItemFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.MenuItemFileSave.Size = new System.Drawing.Size(200, 22);
            this.MenuItemFileSave.Text = "&Save";
            this.MenuItemFileSave.Click += new System.EventHandler(this.MenuItemFileSave_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(197, 6);
            // 
            // MenuItemExit
            // 
            this.MenuItemExit.Image = global::RLExpress.Properties.Resources.Close_Menu;
            this.MenuItemExit.Name = "MenuItemExit";
            this.MenuItemExit.ShortcutKeyDisplayString = "";
            this.MenuItemExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.MenuItemExit.Size = new System.Drawing.Size(200, 22);
            this.MenuItemExit.Text = "E&xit";
            this.MenuItemExit.Click += new System.EventHandler(this.MenuItemExit_Click);
            // 
            // MenuItemEdit
            // 
            this.MenuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemEditCut,
            this.MenuItemEditCopy,
            this.MenuItemEditPaste,
            this.MenuItemEditDelete,
            this.toolStripSeparator3,
            this.MenuItemEditSelectAll,
            this.MenuItemEditSelectNone});
            this.MenuItemEdit.Name = "MenuItemEdit";
            this.MenuItemEdit.Size = new System.Drawing.Size(37, 20);
            this.MenuItemEdit.Text = "&Edit";
            // 
            // MenuItemEditCut
            // 
            this.MenuItemEditCut.Image = global::RLExpress.Properties.Resources.Cut_Menu;
            this.MenuItemEditCut.Name = "MenuItemEditCut";
            this.MenuItemEditCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.MenuItemEditCut.Size = new System.Drawing.Size(211, 22);
            this.MenuItemEditCut.Text = "Cut";
            this.MenuItemEditCut.Click += new System.EventHandler(this.MenuItemEditCut_Click);
            // 
            // MenuItemEditCopy
            // 
            this.MenuItemEditCopy.Image = global::RLExpress.Properties.Resources.Copy_Menu;
            this.MenuItemEditCopy.Name = "MenuItemEditCopy";
            this.MenuItemEditCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.MenuItemEditCopy.Size = new System.Drawing.Size(211, 22);
            this.MenuItemEditCopy.Text = "Copy";
            this.MenuItemEditCopy.Click += new System.EventHandler(this.MenuItemEditCopy_Click);
            // 
            // MenuItemEditPaste
            // 
            this.MenuItemEditPaste.Image = global::RLExpress.Properties.Resources.Paste_Menu;
            this.MenuItemEditPaste.Name = "MenuItemEditPaste";
            this.MenuItemEditPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.MenuItemEditPaste.Size = new System.Drawing.Size(211, 22);
            this.MenuItemEditPaste.Text = "Paste";
            this.MenuItemEditPaste.Click += new System.EventHandler(this.MenuItemEditPaste_Click);
            // 
            // MenuItemEditDelete
            // 
            this.MenuItemEditDelete.Image = global::RLExpress.Properties.Resources.CrossCircle_Menu;
            this.MenuItemEditDelete.Name = "MenuItemEditDelete";
            this.MenuItemEditDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.MenuItemEditDelete.Size = new System.Drawing.Size(211, 22);
            this.MenuItemEditDelete.Text = "Delete";
            this.MenuItemEditDelete.Click += new System.EventHandler(this.MenuItemEditDelete_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(208, 6);
            // 
            // MenuItemEditSelectAll
            // 
            this.MenuItemEditSelectAll.Name = "MenuItemEditSelectAll";
            this.MenuItemEditSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.MenuItemEditSelectAll.Size = new System.Drawing.Size(211, 22);
            this.MenuItemEditSelectAll.Text = "Select All";
            this.MenuItemEditSelectAll.Click += new System.EventHandler(this.MenuItemEditSelectAll_Click);
            // 
            // MenuItemEditSelectNone
            // 
            this.MenuItemEditSelectNone.Name = "MenuItemEditSelectNone";
            this.MenuItemEditSelectNone.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.A))))));
            this.MenuItemEditSelectNone.Size = new System.Drawing.Size(211, 22);
            this.MenuItemEditSelectNone.Text = "Select None";
            this.MenuItemEditSelectNone.Click += new System.EventHandler(this.MenuItemEditSelectNone_Click);
            // 
            // MenuItemView
            // 
            this.MenuItemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemViewLogicInfo,
            this.MenuItemViewObjectProperties,
            this.MenuItemViewProjectTree,
            this.toolStripMenuItem3,
            this.MenuItemCloseDiagramTab,
            this.toolStripMenuItem2,
            this.MenuItemViewZoomOut,
            this.MenuItemViewZoomIn,
            this.toolStripMenuItem4,
            this.MenuItemViewZoomReset,
            this.MenuItemViewZoomDocument,
            this.MenuItemViewZoomDiagram,
            this.MenuItemViewZoomSelection});
            this.MenuItemView.Name = "MenuItemView";
            this.MenuItemView.ShortcutKeyDisplayString = "";
            this.MenuItemView.Size = new System.Drawing.Size(41, 20);
            this.MenuItemView.Text = "View";
            // 
            // MenuItemViewLogicInfo
            // 
            this.MenuItemViewLogicInfo.Image = global::RLExpress.Properties.Resources.Warning_Menu;
            this.MenuItemViewLogicInfo.Name = "MenuItemViewLogicInfo";
            this.MenuItemViewLogicInfo.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.I)));
            this.MenuItemViewLogicInfo.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewLogicInfo.Text = "Show Logic Info";
            this.MenuItemViewLogicInfo.Click += new System.EventHandler(this.ToolButtonShowHideOutput_Click);
            // 
            // MenuItemViewObjectProperties
            // 
            this.MenuItemViewObjectProperties.Image = global::RLExpress.Properties.Resources.Diagram_Menu;
            this.MenuItemViewObjectProperties.Name = "MenuItemViewObjectProperties";
            this.MenuItemViewObjectProperties.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.P)));
            this.MenuItemViewObjectProperties.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewObjectProperties.Text = "Show Object Properties";
            this.MenuItemViewObjectProperties.Click += new System.EventHandler(this.ToolButtonShowHideProperties_Click);
            // 
            // MenuItemViewProjectTree
            // 
            this.MenuItemViewProjectTree.Image = global::RLExpress.Properties.Resources.UserSignals_Menu;
            this.MenuItemViewProjectTree.Name = "MenuItemViewProjectTree";
            this.MenuItemViewProjectTree.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.T)));
            this.MenuItemViewProjectTree.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewProjectTree.Text = "Show Project Tree";
            this.MenuItemViewProjectTree.Click += new System.EventHandler(this.ToolButtonShowHideTree_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(263, 6);
            // 
            // MenuItemCloseDiagramTab
            // 
            this.MenuItemCloseDiagramTab.Image = global::RLExpress.Properties.Resources.Close_Menu;
            this.MenuItemCloseDiagramTab.Name = "MenuItemCloseDiagramTab";
            this.MenuItemCloseDiagramTab.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.MenuItemCloseDiagramTab.Size = new System.Drawing.Size(266, 22);
            this.MenuItemCloseDiagramTab.Text = "Close Diagram/Tab";
            this.MenuItemCloseDiagramTab.Click += new System.EventHandler(this.MenuItemCloseDiagramTab_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(263, 6);
            // 
            // MenuItemViewZoomOut
            // 
            this.MenuItemViewZoomOut.Image = global::RLExpress.Properties.Resources.ZoomOut_Menu;
            this.MenuItemViewZoomOut.Name = "MenuItemViewZoomOut";
            this.MenuItemViewZoomOut.ShortcutKeyDisplayString = "Ctrl+-";
            this.MenuItemViewZoomOut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.OemMinus)));
            this.MenuItemViewZoomOut.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewZoomOut.Text = "Zoom Out";
            this.MenuItemViewZoomOut.Click += new System.EventHandler(this.MenuItemViewZoomOut_Click);
            // 
            // MenuItemViewZoomIn
            // 
            this.MenuItemViewZoomIn.Image = global::RLExpress.Properties.Resources.ZoomIn_Menu;
            this.MenuItemViewZoomIn.Name = "MenuItemViewZoomIn";
            this.MenuItemViewZoomIn.ShortcutKeyDisplayString = "Ctrl++";
            this.MenuItemViewZoomIn.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Oemplus)));
            this.MenuItemViewZoomIn.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewZoomIn.Text = "Zoom In";
            this.MenuItemViewZoomIn.Click += new System.EventHandler(this.MenuItemViewZoomIn_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(263, 6);
            // 
            // MenuItemViewZoomReset
            // 
            this.MenuItemViewZoomReset.Image = global::RLExpress.Properties.Resources.ZoomReset_Menu;
            this.MenuItemViewZoomReset.Name = "MenuItemViewZoomReset";
            this.MenuItemViewZoomReset.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D0)));
            this.MenuItemViewZoomReset.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewZoomReset.Text = "Zoom Reset";
            this.MenuItemViewZoomReset.Click += new System.EventHandler(this.MenuItemViewZoomReset_Click);
            // 
            // MenuItemViewZoomDocument
            // 
            this.MenuItemViewZoomDocument.Image = global::RLExpress.Properties.Resources.ZoomDocument_Menu;
            this.MenuItemViewZoomDocument.Name = "MenuItemViewZoomDocument";
            this.MenuItemViewZoomDocument.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D9)));
            this.MenuItemViewZoomDocument.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewZoomDocument.Text = "Zoom Document";
            this.MenuItemViewZoomDocument.Click += new System.EventHandler(this.MenuItemViewZoomDocument_Click);
            // 
            // MenuItemViewZoomDiagram
            // 
            this.MenuItemViewZoomDiagram.Image = global::RLExpress.Properties.Resources.ZoomDocument_Menu;
            this.MenuItemViewZoomDiagram.Name = "MenuItemViewZoomDiagram";
            this.MenuItemViewZoomDiagram.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D8)));
            this.MenuItemViewZoomDiagram.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewZoomDiagram.Text = "Zoom Diagram";
            this.MenuItemViewZoomDiagram.Click += new System.EventHandler(this.MenuItemViewZoomDiagram_Click);
            // 
            // MenuItemViewZoomSelection
            // 
            this.MenuItemViewZoomSelection.Image = global::RLExpress.Properties.Resources.ZoomSelection_Menu;
            this.MenuItemViewZoomSelection.Name = "MenuItemViewZoomSelection";
            this.MenuItemViewZoomSelection.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D7)));
            this.MenuItemViewZoomSelection.Size = new System.Drawing.Size(266, 22);
            this.MenuItemViewZoomSelection.Text = "Zoom Selection";
            this.MenuItemViewZoomSelection.Click += new System.EventHandler(this.MenuItemViewZoomSelection_Click);
            // 
            // MenuItemHelp
            // 
            this.MenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemHelpAbout,
            this.MenuItemHelpManual});
            this.MenuItemHelp.Name = "MenuItemHelp";
            this.MenuItemHelp.Size = new System.Drawing.Size(40, 20);
            this.MenuItemHelp.Text = "Help";
            // 
            // MenuItemHelpAbout
            // 
            this.MenuItemHelpAbout.Image = global::RLExpress.Properties.Resources.RoundLightBlueInfo_16x16;
            this.MenuItemHelpAbout.Name = "MenuItemHelpAbout";
            this.MenuItemHelpAbout.Size = new System.Drawing.Size(119, 22);
            this.MenuItemHelpAbout.Text = "About";
            this.MenuItemHelpAbout.Click += new System.EventHandler(this.MenuItemHelpAbout_Click);
            // 
            // MenuItemHelpManual
            // 
            this.MenuItemHelpManual.Name = "MenuItemHelpManual";
            this.MenuItemHelpManual.Size = new System.Drawing.Size(119, 22);
            this.MenuItemHelpManual.Text = "Manual";
            this.MenuItemHelpManual.Click += new System.EventHandler(this.MenuItemHelpManual_Click);
            // 
            // PropertyGrid
            // 
            this.PropertyGrid.Dock = System.Windows.Forms.DockStyle.Right;
            this.PropertyGrid.Location = new System.Drawing.Point(740, 55);
            this.PropertyGrid.Name = "PropertyGrid";
            this.PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.PropertyGrid.Size = new System.Drawing.Size(260, 695);
            this.PropertyGrid.TabIndex = 0;
            this.PropertyGrid.ToolbarVisible = false;
            this.PropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
            // 
            // ToolStripMerge
            // 
            this.ToolStripMerge.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripMerge.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ToolStripMerge.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolButtonNewDiagram,
            this.ToolButtonSelectDevice,
            this.toolStripSeparator2,
            this.ToolButtonShowHideOutput,
            this.ToolButtonShowHideProperties,
            this.ToolButtonShowHideTree});
            this.ToolStripMerge.Location = new System.Drawing.Point(0, 24);
            this.ToolStripMerge.Name = "ToolStripMerge";
            this.ToolStripMerge.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ToolStripMerge.Size = new System.Drawing.Size(1000, 31);
            this.ToolStripMerge.TabIndex = 10;
            this.ToolStripMerge.Text = "toolStrip1";
            // 
            // ToolButtonNewDiagram
            // 
            this.ToolButtonNewDiagram.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonNewDiagram.Image = global::RLExpress.Properties.Resources.AddDocument_Button;
            this.ToolButtonNewDiagram.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolButtonNewDiagram.Name = "ToolButtonNewDiagram";
            this.ToolButtonNewDiagram.Size = new System.Drawing.Size(28, 28);
            this.ToolButtonNewDiagram.Text = "New Diagram";
            this.ToolButtonNewDiagram.Click += new System.EventHandler(this.MenuItemNew_Click);
            // 
            // ToolButtonSelectDevice
            // 
            this.ToolButtonSelectDevice.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonSelectDevice.Image = global::RLExpress.Properties.Resources.Device_24x24;
            this.ToolButtonSelectDevice.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolButtonSelectDevice.Name = "ToolButtonSelectDevice";
            this.ToolButtonSelectDevice.Size = new System.Drawing.Size(28, 28);
            this.ToolButtonSelectDevice.Text = "Select Device";
            this.ToolButtonSelectDevice.Click += new System.EventHandler(this.ToolButtonSelectDevice_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 31);
            // 
            // ToolButtonShowHideOutput
            // 
            this.ToolButtonShowHideOutput.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonShowHideOutput.Image = global::RLExpress.Properties.Resources.Warning_Button;
            this.ToolButtonShowHideOutput.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolButtonShowHideOutput.Name = "ToolButtonShowHideOutput";
            this.ToolButtonShowHideOutput.Size = new System.Drawing.Size(28, 28);
            this.ToolButtonShowHideOutput.Text = "Show/Hide Logic Scheme Info";
            this.ToolButtonShowHideOutput.Click += new System.EventHandler(this.ToolButtonShowHideOutput_Click);
            // 
            // ToolButtonShowHideProperties
            // 
            this.ToolButtonShowHideProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonShowHideProperties.Image = global::RLExpress.Properties.Resources.Diagram_Button;
            this.ToolButtonShowHideProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolButtonShowHideProperties.Name = "ToolButtonShowHideProperties";
            this.ToolButtonShowHideProperties.Size = new System.Drawing.Size(28, 28);
            this.ToolButtonShowHideProperties.Text = "Show/Hide Properties";
            this.ToolButtonShowHideProperties.Click += new System.EventHandler(this.ToolButtonShowHideProperties_Click);
            // 
            // ToolButtonShowHideTree
            // 
            this.ToolButtonShowHideTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonShowHideTree.Image = global::RLExpress.Properties.Resources.UserSignals_Button;
            this.ToolButtonShowHideTree.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolButtonShowHideTree.Name = "ToolButtonShowHideTree";
            this.ToolButtonShowHideTree.Size = new System.Drawing.Size(28, 28);
            this.ToolButtonShowHideTree.Text = "Show/Hide Project Tree";
            this.ToolButtonShowHideTree.Click += new System.EventHandler(this.ToolButtonShowHideTree_Click);
            // 
            // SplitterProjectTree
            // 
            this.SplitterProjectTree.Location = new System.Drawing.Point(228, 55);
            this.SplitterProjectTree.Name = "SplitterProjectTree";
            this.SplitterProjectTree.Size = new System.Drawing.Size(3, 695);
            this.SplitterProjectTree.TabIndex = 16;
            this.SplitterProjectTree.TabStop = false;
            // 
            // SplitterMessages
            // 
            this.SplitterMessages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.SplitterMessages.Location = new System.Drawing.Point(231, 574);
            this.SplitterMessages.Name = "SplitterMessages";
            this.SplitterMessages.Size = new System.Drawing.Size(509, 3);
            this.SplitterMessages.TabIndex = 18;
            this.SplitterMessages.TabStop = false;
            // 
            // SplitterProperties
            // 
            this.SplitterProperties.Dock = System.Windows.Forms.DockStyle.Right;
            this.SplitterProperties.Location = new System.Drawing.Point(737, 55);
            this.SplitterProperties.Name = "SplitterProperties";
            this.SplitterProperties.Size = new System.Drawing.Size(3, 519);
            this.SplitterProperties.TabIndex = 19;
            this.SplitterProperties.TabStop = false;
            // 
            // TabControlDiagrams
            // 
            this.TabControlDiagrams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControlDiagrams.Location = new System.Drawing.Point(231, 55);
            this.TabControlDiagrams.Name = "TabControlDiagrams";
            this.TabControlDiagrams.Padding = new System.Windows.Forms.Padding(1);
            this.TabControlDiagrams.PrimaryTabAlignment = System.Windows.Forms.TabAlignment.Top;
            this.TabControlDiagrams.SecondaryTabAlignment = System.Windows.Forms.TabAlignment.Top;
            this.TabControlDiagrams.SelectedTab = null;
            this.TabControlDiagrams.Size = new System.Drawing.Size(506, 519);
            this.TabControlDiagrams.TabIndex = 20;
            this.TabControlDiagrams.Selected += new System.Windows.Forms.TabControlEventHandler(this.TabControlDiagrams_Selected);
            // 
            // ListBoxMessages
            // 
            this.ListBoxMessages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ListBoxMessages.FullRowSelect = true;
            this.ListBoxMessages.GridLines = true;
            this.ListBoxMessages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListBoxMessages.Location = new System.Drawing.Point(231, 577);
            this.ListBoxMessages.MultiSelect = false;
            this.ListBoxMessages.Name = "ListBoxMessages";
            this.ListBoxMessages.Size = new System.Drawing.Size(509, 173);
            this.ListBoxMessages.TabIndex = 17;
            this.ListBoxMessages.UseCompatibleStateImageBehavior = false;
            this.ListBoxMessages.View = System.Windows.Forms.View.Details;
            this.ListBoxMessages.WarningErrorMessageActivatedEvent += new RLExpress.MessageWindow.WarningErrorMessageActivatedHandler(this.ListBoxMessages_WarningErrorMessageActivatedEvent);
            // 
            // TreeViewProjectExplorer
            // 
            this.TreeViewProjectExplorer.Dock = System.Windows.Forms.DockStyle.Left;
            this.TreeViewProjectExplorer.Filename = "";
            this.TreeViewProjectExplorer.ImageIndex = 0;
            this.TreeViewProjectExplorer.LabelEdit = true;
            this.TreeViewProjectExplorer.Location = new System.Drawing.Point(0, 55);
            this.TreeViewProjectExplorer.Name = "TreeViewProjectExplorer";
            this.TreeViewProjectExplorer.SelectedImageIndex = 0;
            this.TreeViewProjectExplorer.Size = new System.Drawing.Size(228, 695);
            this.TreeViewProjectExplorer.TabIndex = 0;
            this.TreeViewProjectExplorer.TemplateDirectory = "C:\\Program Files\\Fenlelio Protection\\Cyteno Manager\\Templates";

            // 
            // FormBrariVikMdiParent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 750);
            this.Controls.Add(this.TabControlDiagrams);
            this.Controls.Add(this.SplitterProperties);
            this.Controls.Add(this.SplitterMessages);
            this.Controls.Add(this.ListBoxMessages);
            this.Controls.Add(this.SplitterProjectTree);
            this.Controls.Add(this.PropertyGrid);
            this.Controls.Add(this.TreeViewProjectExplorer);
            this.Controls.Add(this.ToolStripMerge);
            this.Controls.Add(this.MenuStripMainMDI);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.MenuStripMainMDI;
            this.Name = "FormBrariVikMdiParent";
            this.Text = "Brarivik Express";
            this.Load += new System.EventHandler(this.FormBrariVikMdiParent_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBrariVikMdiParent_FormClosing);
            this.MenuStripMainMDI.ResumeLayout(false);
            this.MenuStripMainMDI.PerformLayout();
            this.ToolStripMerge.ResumeLayout(false);
            this.ToolStripMerge.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        //Note: the mdimenustrip is used for merging functions
        private System.Windows.Forms.MenuStrip MenuStripMainMDI;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuItemExit;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemNew;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEdit;
        private System.Windows.Forms.PropertyGrid PropertyGrid;
        private System.Windows.Forms.ToolStripMenuItem MenuItemFileSave;
        public System.Windows.Forms.ToolStrip ToolStripMerge;
        
        private ProjectTree.BrariVikProjectTree TreeViewProjectExplorer;
        private System.Windows.Forms.ToolStripButton ToolButtonNewDiagram;
        private System.Windows.Forms.ToolStripButton ToolButtonSelectDevice;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHelpAbout;
        private System.Windows.Forms.ToolStripMenuItem MenuItemFileSelectDevice;
        private System.Windows.Forms.ToolStripButton ToolButtonShowHideTree;
        private System.Windows.Forms.ToolStripButton ToolButtonShowHideOutput;
        private System.Windows.Forms.ToolStripButton ToolButtonShowHideProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem MenuItemView;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewLogicInfo;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewObjectProperties;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewProjectTree;
        
        private System.Windows.Forms.Splitter SplitterProjectTree;
        private MessageWindow.MessageList ListBoxMessages;
        private System.Windows.Forms.Splitter SplitterMessages;
        private System.Windows.Forms.Splitter SplitterProperties;
        private RLExpress.MainTab.TabControlBrariVik TabControlDiagrams;
        
        private System.Windows.Forms.ToolStripMenuItem MenuItemEditCut;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEditCopy;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEditPaste;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEditDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEditSelectAll;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEditSelectNone;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewZoomOut;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewZoomIn;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewZoomReset;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewZoomDocument;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewZoomSelection;
        private System.Windows.Forms.ToolStripMenuItem MenuItemViewZoomDiagram;
        private System.Windows.Forms.ToolStripMenuItem MenuItemCloseDiagramTab;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHelpManual;
    }
}
