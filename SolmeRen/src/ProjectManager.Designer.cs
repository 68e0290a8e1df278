namespace SolmeRen
{
    partial class ProjectManager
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
            components = new System.ComponentModel.Container();
            treeViewListViewSplitContainer = new System.Windows.Forms.SplitContainer();
            projectTreeView = new Fenlelio.Controls.FenlelioTreeView();
            taskPaneSplitContainer = new System.Windows.Forms.SplitContainer();
            itemListView = new Fenlelio.Controls.SortableListView();
            nameColumnHeader = new System.Windows.Forms.ColumnHeader();
            iedNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            typeColumnHeader = new System.Windows.Forms.ColumnHeader();
            authorColumnHeader = new System.Windows.Forms.ColumnHeader();
            lastModifiedColumnHeader = new System.Windows.Forms.ColumnHeader();
            commentColumnHeader = new System.Windows.Forms.ColumnHeader();
            statusColumnHeader = new System.Windows.Forms.ColumnHeader();
            mlfbColumnHeader = new System.Windows.Forms.ColumnHeader();
            ipAddressColumnHeader = new System.Windows.Forms.ColumnHeader();
            taskPaneListView = new System.Windows.Forms.ListView();
            taskColumnHeader = new System.Windows.Forms.ColumnHeader();
            taskContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            projectMenuStrip = new System.Windows.Forms.MenuStrip();
            viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            largeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            smallIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            importItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exportItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exportProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            migrateDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            importCidScdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            thirdPartyDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            stationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            folderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            editSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            treeViewListViewSplitContainer.Panel1.SuspendLayout();
            treeViewListViewSplitContainer.Panel2.SuspendLayout();
            treeViewListViewSplitContainer.SuspendLayout();
            taskPaneSplitContainer.Panel1.SuspendLayout();
            taskPaneSplitContainer.Panel2.SuspendLayout();
            taskPaneSplitContainer.SuspendLayout();
            projectMenuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // treeViewListViewSplitContainer
            // 
            treeViewListViewSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            treeViewListViewSplitContainer.Location = new System.Drawing.Point(0, 0);
            treeViewListViewSplitContainer.Name = "treeViewListViewSplitContainer";
            treeViewListViewSplitContainer.Panel1.Controls.Add(projectTreeView);
            treeViewListViewSplitContainer.Panel2.Controls.Add(taskPaneSplitContainer);
            treeViewListViewSplitContainer.Size = new System.Drawing.Size(760, 420);
            treeViewListViewSplitContainer.SplitterDistance = 200;
            treeViewListViewSplitContainer.TabIndex = 0;
            // 
            // projectTreeView
            // 
            projectTreeView.ContextMenuStrip = taskContextMenuStrip;
            projectTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            projectTreeView.HideSelection = false;
            projectTreeView.LabelEdit = true;
            projectTreeView.LabelEditOnF2 = true;
            projectTreeView.Name = "projectTreeView";
            projectTreeView.TabIndex = 0;
            projectTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(projectTreeView_AfterSelect);
            projectTreeView.Enter += new System.EventHandler(projectTreeView_Enter);
            projectTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(projectTreeView_AfterLabelEdit);
            // 
            // taskPaneSplitContainer
            // 
            taskPaneSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            taskPaneSplitContainer.Name = "taskPaneSplitContainer";
            taskPaneSplitContainer.Panel1.Controls.Add(itemListView);
            taskPaneSplitContainer.Panel2.Controls.Add(taskPaneListView);
            taskPaneSplitContainer.Size = new System.Drawing.Size(556, 420);
            taskPaneSplitContainer.SplitterDistance = 366;
            taskPaneSplitContainer.TabIndex = 0;
            // 
            // itemListView
            // 
            itemListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { nameColumnHeader, iedNameColumnHeader, typeColumnHeader, authorColumnHeader, lastModifiedColumnHeader, commentColumnHeader, statusColumnHeader, mlfbColumnHeader, ipAddressColumnHeader });
            itemListView.ContextMenuStrip = taskContextMenuStrip;
            itemListView.Dock = System.Windows.Forms.DockStyle.Fill;
            itemListView.FullRowSelect = true;
            itemListView.HideSelection = false;
            itemListView.LabelEdit = true;
            itemListView.MultiSelect = false;
            itemListView.Name = "itemListView";
            itemListView.ShowItemToolTips = true;
            itemListView.TabIndex = 0;
            itemListView.ItemActivate += new System.EventHandler(itemListView_ItemActivate);
            itemListView.SelectedIndexChanged += new System.EventHandler(itemListView_SelectedIndexChanged);
            itemListView.Enter += new System.EventHandler(itemListView_Enter);
            itemListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(itemListView_AfterLabelEdit);
            // 
            // nameColumnHeader
            // 
            nameColumnHeader.Text = "Name";
            // 
            // iedNameColumnHeader
            // 
            iedNameColumnHeader.Text = "IED Name";
            // 
            // typeColumnHeader
            // 
            typeColumnHeader.Text = "Type";
            // 
            // authorColumnHeader
            // 
            authorColumnHeader.Text = "Author";
            // 
            // lastModifiedColumnHeader
            // 
            lastModifiedColumnHeader.Text = "Last Modified";
            // 
            // commentColumnHeader
            // 
            commentColumnHeader.Text = "Comment";
            // 
            // statusColumnHeader
            // 
            statusColumnHeader.Text = "Status";
            // 
            // mlfbColumnHeader
            // 
            mlfbColumnHeader.Text = "MLFB";
            // 
            // ipAddressColumnHeader
            // 
            ipAddressColumnHeader.Text = "IP Address";
            // 
            // taskPaneListView
            // 
            taskPaneListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { taskColumnHeader });
            taskPaneListView.Dock = System.Windows.Forms.DockStyle.Fill;
            taskPaneListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            taskPaneListView.MultiSelect = false;
            taskPaneListView.Name = "taskPaneListView";
            taskPaneListView.ShowItemToolTips = true;
            taskPaneListView.TabIndex = 0;
            taskPaneListView.View = System.Windows.Forms.View.Details;
            taskPaneListView.ItemActivate += new System.EventHandler(taskPaneListView_ItemActivate);
            // 
            // taskColumnHeader
            // 
            taskColumnHeader.Text = "Tasks";
            taskColumnHeader.Width = 170;
            // 
            // taskContextMenuStrip
            // 
            taskContextMenuStrip.Name = "taskContextMenuStrip";
            taskContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(taskContextMenuStrip_Opening);
            taskContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(taskContextMenuStrip_ItemClicked);
            // 
            // projectMenuStrip
            // 
            projectMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { fileToolStripMenuItem, editToolStripMenuItem, viewToolStripMenuItem, insertToolStripMenuItem });
            projectMenuStrip.Name = "projectMenuStrip";
            projectMenuStrip.Text = "Project Menu";
            projectMenuStrip.Visible = false;
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { importItemToolStripMenuItem, exportItemToolStripMenuItem, exportProjectToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Text = "&File";
            // 
            // importItemToolStripMenuItem
            // 
            importItemToolStripMenuItem.Name = "importItemToolStripMenuItem";
            importItemToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            importItemToolStripMenuItem.MergeIndex = 7;
            importItemToolStripMenuItem.Click += new System.EventHandler(importItemToolStripMenuItem_Click);
            importItemToolStripMenuItem.Text = "Import Item...";
            // 
            // exportItemToolStripMenuItem
            // 
            exportItemToolStripMenuItem.Name = "exportItemToolStripMenuItem";
            exportItemToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            exportItemToolStripMenuItem.MergeIndex = 8;
            exportItemToolStripMenuItem.Click += new System.EventHandler(exportItemToolStripMenuItem_Click);
            exportItemToolStripMenuItem.Text = "Export Item...";
            // 
            // exportProjectToolStripMenuItem
            // 
            exportProjectToolStripMenuItem.Name = "exportProjectToolStripMenuItem";
            exportProjectToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            exportProjectToolStripMenuItem.MergeIndex = 9;
            exportProjectToolStripMenuItem.Click += new System.EventHandler(exportProjectToolStripMenuItem_Click);
            exportProjectToolStripMenuItem.Text = "Export Project...";
            // 
            // editToolStripMenuItem
            // 
            editToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { renameToolStripMenuItem, deleteToolStripMenuItem, editSeparator1, migrateDeviceToolStripMenuItem, importCidScdToolStripMenuItem, editSeparator2, propertiesToolStripMenuItem });
            editToolStripMenuItem.Name = "editToolStripMenuItem";
            editToolStripMenuItem.Text = "&Edit";
            // 
            // renameToolStripMenuItem
            // 
            renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            renameToolStripMenuItem.ShortcutKeyDisplayString = "F2";
            renameToolStripMenuItem.Click += new System.EventHandler(renameToolStripMenuItem_Click);
            renameToolStripMenuItem.Text = "Rename";
            // 
            // deleteToolStripMenuItem
            // 
            deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            deleteToolStripMenuItem.Click += new System.EventHandler(deleteToolStripMenuItem_Click);
            deleteToolStripMenuItem.Text = "Delete";
            // 
            // migrateDeviceToolStripMenuItem
            // 
            migrateDeviceToolStripMenuItem.Name = "migrateDeviceToolStripMenuItem";
            migrateDeviceToolStripMenuItem.Click += new System.EventHandler(migrateDeviceToolStripMenuItem_Click);
            migrateDeviceToolStripMenuItem.Text = "Migrate Device...";
            // 
            // importCidScdToolStripMenuItem
            // 
            importCidScdToolStripMenuItem.Name = "importCidScdToolStripMenuItem";
            importCidScdToolStripMenuItem.Click += new System.EventHandler(importCidScdToolStripMenuItem_Click);
            importCidScdToolStripMenuItem.Text = "Import CID/SCD...";
            // 
            // propertiesToolStripMenuItem
            // 
            propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            propertiesToolStripMenuItem.Click += new System.EventHandler(propertiesToolStripMenuItem_Click);
            propertiesToolStripMenuItem.Text = "Properties";
            // 
            // insertToolStripMenuItem
            // 
            insertToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            insertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { deviceToolStripMenuItem, thirdPartyDeviceToolStripMenuItem, stationToolStripMenuItem, folderToolStripMenuItem });
            insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            insertToolStripMenuItem.Text = "&Insert";
            // 
            // deviceToolStripMenuItem
            // 
            deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            deviceToolStripMenuItem.Click += new System.EventHandler(deviceToolStripMenuItem_Click);
            deviceToolStripMenuItem.Text = "Device...";
            // 
            // thirdPartyDeviceToolStripMenuItem
            // 
            thirdPartyDeviceToolStripMenuItem.Name = "thirdPartyDeviceToolStripMenuItem";
            thirdPartyDeviceToolStripMenuItem.Click += new System.EventHandler(thirdPartyDeviceToolStripMenuItem_Click);
            thirdPartyDeviceToolStripMenuItem.Text = "Third Party Device...";
            // 
            // stationToolStripMenuItem
            // 
            stationToolStripMenuItem.Name = "stationToolStripMenuItem";
            stationToolStripMenuItem.Click += new System.EventHandler(stationToolStripMenuItem_Click);
            stationToolStripMenuItem.Text = "Station";
            // 
            // folderToolStripMenuItem
            // 
            folderToolStripMenuItem.Name = "folderToolStripMenuItem";
            folderToolStripMenuItem.Click += new System.EventHandler(folderToolStripMenuItem_Click);
            folderToolStripMenuItem.Text = "Folder";
            // 
            // viewToolStripMenuItem
            // 
            viewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { largeIconsToolStripMenuItem, smallIconsToolStripMenuItem, listToolStripMenuItem, detailsToolStripMenuItem });
            viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            viewToolStripMenuItem.Text = "&View";
            // 
            // largeIconsToolStripMenuItem
            // 
            largeIconsToolStripMenuItem.Name = "largeIconsToolStripMenuItem";
            largeIconsToolStripMenuItem.Tag = System.Windows.Forms.View.LargeIcon;
            largeIconsToolStripMenuItem.Click += new System.EventHandler(viewModeToolStripMenuItem_Click);
            largeIconsToolStripMenuItem.Text = "Large Icons";
            // 
            // smallIconsToolStripMenuItem
            // 
            smallIconsToolStripMenuItem.Name = "smallIconsToolStripMenuItem";
            smallIconsToolStripMenuItem.Tag = System.Windows.Forms.View.SmallIcon;
            smallIconsToolStripMenuItem.Click += new System.EventHandler(viewModeToolStripMenuItem_Click);
            smallIconsToolStripMenuItem.Text = "Small Icons";
            // 
            // listToolStripMenuItem
            // 
            listToolStripMenuItem.Name = "listToolStripMenuItem";
            listToolStripMenuItem.Tag = System.Windows.Forms.View.List;
            listToolStripMenuItem.Click += new System.EventHandler(viewModeToolStripMenuItem_Click);
            listToolStripMenuItem.Text = "List";
            // 
            // detailsToolStripMenuItem
            // 
            detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            detailsToolStripMenuItem.Tag = System.Windows.Forms.View.Details;
            detailsToolStripMenuItem.Click += new System.EventHandler(viewModeToolStripMenuItem_Click);
            detailsToolStripMenuItem.Text = "Details";
            // 
            // ProjectManager
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(760, 420);
            Controls.Add(treeViewListViewSplitContainer);
            Controls.Add(projectMenuStrip);
            Icon = Properties.Resources.Project;
            MainMenuStrip = projectMenuStrip;
            Name = "ProjectManager";
            Load += new System.EventHandler(ProjectManager_Load);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(ProjectManager_FormClosing);
            treeViewListViewSplitContainer.Panel1.ResumeLayout(false);
            treeViewListViewSplitContainer.Panel2.ResumeLayout(false);
            treeViewListViewSplitContainer.ResumeLayout(false);
            taskPaneSplitContainer.Panel1.ResumeLayout(false);
            taskPaneSplitContainer.Panel2.ResumeLayout(false);
            taskPaneSplitContainer.ResumeLayout(false);
            projectMenuStrip.ResumeLayout(false);
            projectMenuStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer treeViewListViewSplitContainer;
        private Fenlelio.Controls.FenlelioTreeView projectTreeView;
        private System.Windows.Forms.SplitContainer taskPaneSplitContainer;
        private Fenlelio.Controls.SortableListView itemListView;
        private System.Windows.Forms.ColumnHeader nameColumnHeader;
        private System.Windows.Forms.ColumnHeader iedNameColumnHeader;
        private System.Windows.Forms.ColumnHeader typeColumnHeader;
        private System.Windows.Forms.ColumnHeader authorColumnHeader;
        private System.Windows.Forms.ColumnHeader lastModifiedColumnHeader;
        private System.Windows.Forms.ColumnHeader commentColumnHeader;
        private System.Windows.Forms.ColumnHeader statusColumnHeader;
        private System.Windows.Forms.ColumnHeader mlfbColumnHeader;
        private System.Windows.Forms.ColumnHeader ipAddressColumnHeader;
        private System.Windows.Forms.ListView taskPaneListView;
        private System.Windows.Forms.ColumnHeader taskColumnHeader;
        private System.Windows.Forms.ContextMenuStrip taskContextMenuStrip;
        private System.Windows.Forms.MenuStrip projectMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem largeIconsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem smallIconsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem migrateDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importCidScdToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thirdPartyDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem folderToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator editSeparator1;
        private System.Windows.Forms.ToolStripSeparator editSeparator2;
    }
}
