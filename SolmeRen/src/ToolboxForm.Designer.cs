namespace SolmeRen
{
    partial class ToolboxForm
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
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openRecentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            importProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            backgroundTasksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            arrangeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tileVerticallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tileHorizontallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            minimizeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            maximizeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            restoreAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            newToolStripButton = new System.Windows.Forms.ToolStripButton();
            openToolStripButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            cutToolStripButton = new System.Windows.Forms.ToolStripButton();
            copyToolStripButton = new System.Windows.Forms.ToolStripButton();
            pasteToolStripButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            windowCascadeButton = new System.Windows.Forms.ToolStripButton();
            windowTileVerticalButton = new System.Windows.Forms.ToolStripButton();
            windowTileHorizontalButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            mdiToolStrip = new System.Windows.Forms.ToolStrip();
            exportTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            iEC61850ICDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            menuStrip1.SuspendLayout();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { fileToolStripMenuItem, editToolStripMenuItem, viewToolStripMenuItem, insertToolStripMenuItem, toolsToolStripMenuItem, windowToolStripMenuItem, helpToolStripMenuItem });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.MdiWindowListItem = windowToolStripMenuItem;
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new System.Drawing.Size(853, 24);
            menuStrip1.TabIndex = 2;
            menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { newToolStripMenuItem, openToolStripMenuItem, openRecentToolStripMenuItem, toolStripMenuItem2, exportTemplateToolStripMenuItem, toolStripMenuItem3, importProjectToolStripMenuItem, toolStripSeparator, exitToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            newToolStripMenuItem.Image = Properties.Resources.Icon_New_16;
            newToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            newToolStripMenuItem.Name = "newToolStripMenuItem";
            newToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            newToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            newToolStripMenuItem.Text = "&New";
            newToolStripMenuItem.Click += new System.EventHandler(newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Image = Properties.Resources.Icon_Open_16;
            openToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            openToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            openToolStripMenuItem.Text = "&Open";
            openToolStripMenuItem.Click += new System.EventHandler(openToolStripMenuItem_Click);
            // 
            // openRecentToolStripMenuItem
            // 
            openRecentToolStripMenuItem.Name = "openRecentToolStripMenuItem";
            openRecentToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            openRecentToolStripMenuItem.Text = "Open Recent";
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new System.Drawing.Size(161, 6);
            // 
            // importProjectToolStripMenuItem
            // 
            importProjectToolStripMenuItem.Name = "importProjectToolStripMenuItem";
            importProjectToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            importProjectToolStripMenuItem.Text = "Import Project";
            importProjectToolStripMenuItem.Click += new System.EventHandler(importProjectToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            toolStripSeparator.Name = "toolStripSeparator";
            toolStripSeparator.Size = new System.Drawing.Size(161, 6);
            // 
            // exitToolStripMenuItem
            // 
            exitToolStripMenuItem.Image = Properties.Resources.Icon_Exit_16;
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            exitToolStripMenuItem.Text = "E&xit";
            exitToolStripMenuItem.Click += new System.EventHandler(exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            editToolStripMenuItem.Name = "editToolStripMenuItem";
            editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            editToolStripMenuItem.Text = "&Edit";
            // 
            // viewToolStripMenuItem
            // 
            viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { backgroundTasksToolStripMenuItem });
            viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            viewToolStripMenuItem.Text = "&View";
            // 
            // backgroundTasksToolStripMenuItem
            // 
            backgroundTasksToolStripMenuItem.Image = Properties.Resources.BackgroundTask_16x16;
            backgroundTasksToolStripMenuItem.Name = "backgroundTasksToolStripMenuItem";
            backgroundTasksToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            backgroundTasksToolStripMenuItem.Text = "Background Tasks";
            backgroundTasksToolStripMenuItem.Click += new System.EventHandler(backgroundTasksToolStripMenuItem_Click);
            // 
            // insertToolStripMenuItem
            // 
            insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            insertToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            insertToolStripMenuItem.Text = "&Insert";
            // 
            // toolsToolStripMenuItem
            // 
            toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { optionsToolStripMenuItem });
            toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            toolsToolStripMenuItem.Text = "&Tools";
            // 
            // optionsToolStripMenuItem
            // 
            optionsToolStripMenuItem.Image = Properties.Resources.Options_16x16;
            optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            optionsToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            optionsToolStripMenuItem.Text = "&Options";
            optionsToolStripMenuItem.Click += new System.EventHandler(optionsToolStripMenuItem_Click);
            // 
            // windowToolStripMenuItem
            // 
            windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { arrangeIconsToolStripMenuItem, cascadeToolStripMenuItem, tileVerticallyToolStripMenuItem, tileHorizontallyToolStripMenuItem, toolStripMenuItem1, minimizeAllToolStripMenuItem, maximizeAllToolStripMenuItem, restoreAllToolStripMenuItem });
            windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            windowToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            windowToolStripMenuItem.Text = "&Window";
            // 
            // arrangeIconsToolStripMenuItem
            // 
            arrangeIconsToolStripMenuItem.Name = "arrangeIconsToolStripMenuItem";
            arrangeIconsToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            arrangeIconsToolStripMenuItem.Text = "&Arrange Icons";
            arrangeIconsToolStripMenuItem.Click += new System.EventHandler(arrangeIconsToolStripMenuItem_Click);
            // 
            // cascadeToolStripMenuItem
            // 
            cascadeToolStripMenuItem.Image = Properties.Resources.Icon_Cascade_16;
            cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            cascadeToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            cascadeToolStripMenuItem.Text = "&Cascade";
            cascadeToolStripMenuItem.Click += new System.EventHandler(cascadeToolStripMenuItem_Click);
            // 
            // tileVerticallyToolStripMenuItem
            // 
            tileVerticallyToolStripMenuItem.Image = Properties.Resources.Icon_TileVertically_16;
            tileVerticallyToolStripMenuItem.Name = "tileVerticallyToolStripMenuItem";
            tileVerticallyToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            tileVerticallyToolStripMenuItem.Text = "Tile &Vertically";
            tileVerticallyToolStripMenuItem.Click += new System.EventHandler(tileVerticallyToolStripMenuItem_Click);
            // 
            // tileHorizontallyToolStripMenuItem
            // 
            tileHorizontallyToolStripMenuItem.Image = Properties.Resources.Icon_TileHorizontally_16;
            tileHorizontallyToolStripMenuItem.Name = "tileHorizontallyToolStripMenuItem";
            tileHorizontallyToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            tileHorizontallyToolStripMenuItem.Text = "Tile &Horizontally";
            tileHorizontallyToolStripMenuItem.Click += new System.EventHandler(tileHorizontallyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(157, 6);
            // 
            // minimizeAllToolStripMenuItem
            // 
            minimizeAllToolStripMenuItem.Name = "minimizeAllToolStripMenuItem";
            minimizeAllToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            minimizeAllToolStripMenuItem.Text = "Minimize All";
            minimizeAllToolStripMenuItem.Click += new System.EventHandler(minimizeAllToolStripMenuItem_Click);
            // 
            // maximizeAllToolStripMenuItem
            // 
            maximizeAllToolStripMenuItem.Name = "maximizeAllToolStripMenuItem";
            maximizeAllToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            maximizeAllToolStripMenuItem.Text = "Maximize All";
            maximizeAllToolStripMenuItem.Click += new System.EventHandler(maximizeAllToolStripMenuItem_Click);
            // 
            // restoreAllToolStripMenuItem
            // 
            restoreAllToolStripMenuItem.Name = "restoreAllToolStripMenuItem";
            restoreAllToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            restoreAllToolStripMenuItem.Text = "&Restore All";
            restoreAllToolStripMenuItem.Click += new System.EventHandler(restoreAllToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { contentsToolStripMenuItem, indexToolStripMenuItem, toolStripSeparator5, aboutToolStripMenuItem });
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            helpToolStripMenuItem.Text = "&Help";
            // 
            // contentsToolStripMenuItem
            // 
            contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            contentsToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            contentsToolStripMenuItem.Text = "&Contents";
            contentsToolStripMenuItem.Click += new System.EventHandler(contentsToolStripMenuItem_Click);
            // 
            // indexToolStripMenuItem
            // 
            indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            indexToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            indexToolStripMenuItem.Text = "&Index";
            indexToolStripMenuItem.Click += new System.EventHandler(indexToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(126, 6);
            // 
            // aboutToolStripMenuItem
            // 
            aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            aboutToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            aboutToolStripMenuItem.Text = "&About...";
            aboutToolStripMenuItem.Click += new System.EventHandler(aboutToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            statusStrip1.Location = new System.Drawing.Point(0, 560);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(853, 22);
            statusStrip1.TabIndex = 4;
            statusStrip1.Text = "statusStrip1";
            // 
            // openFileDialog1
            // 
            openFileDialog1.DefaultExt = "*.rpf";
            openFileDialog1.Filter = "Cyteno Manager Project|*.rpf";
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.Title = "Open Cyteno Manager Project";
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { newToolStripButton, openToolStripButton, toolStripSeparator6, cutToolStripButton, copyToolStripButton, pasteToolStripButton, toolStripSeparator7, windowCascadeButton, windowTileVerticalButton, windowTileHorizontalButton, toolStripSeparator8, helpToolStripButton });
            toolStrip1.Location = new System.Drawing.Point(0, 24);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(853, 25);
            toolStrip1.TabIndex = 6;
            toolStrip1.Text = "toolStrip1";
            // 
            // newToolStripButton
            // 
            newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            newToolStripButton.Image = Properties.Resources.Icon_New_16;
            newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            newToolStripButton.Name = "newToolStripButton";
            newToolStripButton.Size = new System.Drawing.Size(23, 22);
            newToolStripButton.Text = "&New";
            newToolStripButton.Click += new System.EventHandler(newToolStripMenuItem_Click);
            // 
            // openToolStripButton
            // 
            openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            openToolStripButton.Image = Properties.Resources.Icon_Open_16;
            openToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            openToolStripButton.Name = "openToolStripButton";
            openToolStripButton.Size = new System.Drawing.Size(23, 22);
            openToolStripButton.Text = "&Open";
            openToolStripButton.Click += new System.EventHandler(openToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // cutToolStripButton
            // 
            cutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            cutToolStripButton.Image = Properties.Resources.Icon_Cut_16;
            cutToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            cutToolStripButton.Name = "cutToolStripButton";
            cutToolStripButton.Size = new System.Drawing.Size(23, 22);
            cutToolStripButton.Text = "C&ut";
            cutToolStripButton.Visible = false;
            // 
            // copyToolStripButton
            // 
            copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            copyToolStripButton.Image = Properties.Resources.Icon_Copy_16;
            copyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            copyToolStripButton.Name = "copyToolStripButton";
            copyToolStripButton.Size = new System.Drawing.Size(23, 22);
            copyToolStripButton.Text = "&Copy";
            copyToolStripButton.Visible = false;
            // 
            // pasteToolStripButton
            // 
            pasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            pasteToolStripButton.Image = Properties.Resources.Icon_Paste_16;
            pasteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            pasteToolStripButton.Name = "pasteToolStripButton";
            pasteToolStripButton.Size = new System.Drawing.Size(23, 22);
            pasteToolStripButton.Text = "&Paste";
            pasteToolStripButton.Visible = false;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            toolStripSeparator7.Visible = false;
            // 
            // windowCascadeButton
            // 
            windowCascadeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            windowCascadeButton.Image = Properties.Resources.Icon_Cascade_16;
            windowCascadeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            windowCascadeButton.Name = "windowCascadeButton";
            windowCascadeButton.Size = new System.Drawing.Size(23, 22);
            windowCascadeButton.Text = "Cascade";
            windowCascadeButton.Click += new System.EventHandler(cascadeToolStripMenuItem_Click);
            // 
            // windowTileVerticalButton
            // 
            windowTileVerticalButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            windowTileVerticalButton.Image = Properties.Resources.Icon_TileVertically_16;
            windowTileVerticalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            windowTileVerticalButton.Name = "windowTileVerticalButton";
            windowTileVerticalButton.Size = new System.Drawing.Size(23, 22);
            windowTileVerticalButton.Text = "Tile Vertically";
            windowTileVerticalButton.Click += new System.EventHandler(tileVerticallyToolStripMenuItem_Click);
            // 
            // windowTileHorizontalButton
            // 
            windowTileHorizontalButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            windowTileHorizontalButton.Image = Properties.Resources.Icon_TileHorizontally_16;
            windowTileHorizontalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            windowTileHorizontalButton.Name = "windowTileHorizontalButton";
            windowTileHorizontalButton.Size = new System.Drawing.Size(23, 22);
            windowTileHorizontalButton.Text = "Tile Horizontally";
            windowTileHorizontalButton.Click += new System.EventHandler(tileHorizontallyToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // helpToolStripButton
            // 
            helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            helpToolStripButton.Image = Properties.Resources.Icon_Help_16;
            helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            helpToolStripButton.Name = "helpToolStripButton";
            helpToolStripButton.Size = new System.Drawing.Size(23, 22);
            helpToolStripButton.Text = "He&lp";
            helpToolStripButton.Click += new System.EventHandler(contentsToolStripMenuItem_Click);
            // 
            // saveFileDialog1
            // 
            saveFileDialog1.DefaultExt = "*.rpf";
            saveFileDialog1.Filter = "Fenlelio Toolbox Project|*.rpf";
            saveFileDialog1.RestoreDirectory = true;
            // 
            // mdiToolStrip
            // 
            mdiToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            mdiToolStrip.Location = new System.Drawing.Point(0, 49);
            mdiToolStrip.Name = "mdiToolStrip";
            mdiToolStrip.Size = new System.Drawing.Size(853, 25);
            mdiToolStrip.TabIndex = 8;
            mdiToolStrip.Text = "Project Toolbar";
            // 
            // exportTemplateToolStripMenuItem
            // 
            exportTemplateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { iEC61850ICDToolStripMenuItem });
            exportTemplateToolStripMenuItem.Image = Properties.Resources.ExportFile_16x16;
            exportTemplateToolStripMenuItem.Name = "exportTemplateToolStripMenuItem";
            exportTemplateToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            exportTemplateToolStripMenuItem.Text = "Export Template";
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new System.Drawing.Size(161, 6);
            // 
            // iEC61850ICDToolStripMenuItem
            // 
            iEC61850ICDToolStripMenuItem.Name = "iEC61850ICDToolStripMenuItem";
            iEC61850ICDToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            iEC61850ICDToolStripMenuItem.Text = "IEC 61850 ICD";
            iEC61850ICDToolStripMenuItem.Click += new System.EventHandler(iEC61850ICDToolStripMenuItem_Click);
            // 
            // ToolboxForm
            // 
            AllowDrop = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(853, 582);
            Controls.Add(mdiToolStrip);
            Controls.Add(toolStrip1);
            Controls.Add(statusStrip1);
            Controls.Add(menuStrip1);
            Icon = Properties.Resources.Project;
            IsMdiContainer = true;
            MainMenuStrip = menuStrip1;
            MinimumSize = new System.Drawing.Size(300, 300);
            Name = "ToolboxForm";
            Text = "Cyteno Manager";
            Load += new System.EventHandler(ToolboxForm_Load);
            DragDrop += new System.Windows.Forms.DragEventHandler(ToolboxForm_DragDrop);
            MdiChildActivate += new System.EventHandler(ToolboxForm_MdiChildActivate);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(ToolboxForm_FormClosing);
            DragOver += new System.Windows.Forms.DragEventHandler(ToolboxForm_DragOver);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        public System.Windows.Forms.ToolStrip ToolStripToMerge
        {
            get { return mdiToolStrip; }
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem minimizeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cascadeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileVerticallyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileHorizontallyToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton cutToolStripButton;
        private System.Windows.Forms.ToolStripButton copyToolStripButton;
        private System.Windows.Forms.ToolStripButton pasteToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton windowCascadeButton;
        private System.Windows.Forms.ToolStripButton windowTileVerticalButton;
        private System.Windows.Forms.ToolStripButton windowTileHorizontalButton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem arrangeIconsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem maximizeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStrip mdiToolStrip;
        private System.Windows.Forms.ToolStripMenuItem openRecentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem backgroundTasksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem iEC61850ICDToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;

        private string[] CommandLineArguments;
        private string _helpFilePath;
        private bool _activatingMdiChild;
    }
}
