namespace Fenlelio.FileManager
{
    partial class FileManagerForm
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
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.connectionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.listView1 = new System.Windows.Forms.ListView();
            this.filenameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.filesizeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.modifiedColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.currentProjectGroupBox = new System.Windows.Forms.GroupBox();
            this.selectFileButton = new System.Windows.Forms.Button();
            this.filenameTextBox = new System.Windows.Forms.TextBox();
            this.projectModifiedDateLabel = new System.Windows.Forms.Label();
            this.fileModifiedDateLabel = new System.Windows.Forms.Label();
            this.projectFilenameLabel = new System.Windows.Forms.Label();
            this.modifiedDateHelpLabel = new System.Windows.Forms.Label();
            this.fileToSendHelpLabel = new System.Windows.Forms.Label();
            this.fileModifiedDateHelpLabel = new System.Windows.Forms.Label();
            this.projectFilenameHelpLabel = new System.Windows.Forms.Label();
            this.sendFileButton = new System.Windows.Forms.Button();
            this.deleteFileButton = new System.Windows.Forms.Button();
            this.getFileButton = new System.Windows.Forms.Button();
            this.restartButton = new System.Windows.Forms.Button();
            this.refreshButton = new System.Windows.Forms.Button();
            this.commsSetupButton = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.currentProjectGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 386);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(521, 25);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // connectionStatusLabel
            // 
            this.connectionStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.connectionStatusLabel.Image = global::Fenlelio.FileManager.Properties.Resources.Circle_Red_16;
            this.connectionStatusLabel.Name = "connectionStatusLabel";
            this.connectionStatusLabel.Size = new System.Drawing.Size(130, 20);
            this.connectionStatusLabel.Text = "Relay Disconnected";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoToolTip = true;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(376, 20);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "Status:";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 19);
            this.toolStripProgressBar1.Step = 5;
            this.toolStripProgressBar1.Visible = false;
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.filenameColumnHeader,
            this.filesizeColumnHeader,
            this.modifiedColumnHeader,
            this.columnHeader1});
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(12, 135);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(497, 210);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // filenameColumnHeader
            // 
            this.filenameColumnHeader.Text = "Filename";
            this.filenameColumnHeader.Width = 150;
            // 
            // filesizeColumnHeader
            // 
            this.filesizeColumnHeader.Text = "Size (bytes)";
            this.filesizeColumnHeader.Width = 70;
            // 
            // modifiedColumnHeader
            // 
            this.modifiedColumnHeader.Text = "Modified";
            this.modifiedColumnHeader.Width = 150;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Type";
            this.columnHeader1.Width = 100;
            // 
            // currentProjectGroupBox
            // 
            this.currentProjectGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.currentProjectGroupBox.Controls.Add(this.selectFileButton);
            this.currentProjectGroupBox.Controls.Add(this.filenameTextBox);
            this.currentProjectGroupBox.Controls.Add(this.projectModifiedDateLabel);
            this.currentProjectGroupBox.Controls.Add(this.fileModifiedDateLabel);
            this.currentProjectGroupBox.Controls.Add(this.projectFilenameLabel);
            this.currentProjectGroupBox.Controls.Add(this.modifiedDateHelpLabel);
            this.currentProjectGroupBox.Controls.Add(this.fileToSendHelpLabel);
            this.currentProjectGroupBox.Controls.Add(this.fileModifiedDateHelpLabel);
            this.currentProjectGroupBox.Controls.Add(this.projectFilenameHelpLabel);
            this.currentProjectGroupBox.Controls.Add(this.sendFileButton);
            this.currentProjectGroupBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentProjectGroupBox.Location = new System.Drawing.Point(12, 12);
            this.currentProjectGroupBox.Name = "currentProjectGroupBox";
            this.currentProjectGroupBox.Size = new System.Drawing.Size(497, 117);
            this.currentProjectGroupBox.TabIndex = 0;
            this.currentProjectGroupBox.TabStop = false;
            this.currentProjectGroupBox.Text = "Current Project";
            // 
            // selectFileButton
            // 
            this.selectFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectFileButton.Location = new System.Drawing.Point(467, 21);
            this.selectFileButton.Name = "selectFileButton";
            this.selectFileButton.Size = new System.Drawing.Size(24, 20);
            this.selectFileButton.TabIndex = 1;
            this.selectFileButton.Text = "...";
            this.selectFileButton.UseVisualStyleBackColor = true;
            this.selectFileButton.Click += new System.EventHandler(this.selectFileButton_Click);
            // 
            // filenameTextBox
            // 
            this.filenameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.filenameTextBox.Location = new System.Drawing.Point(137, 21);
            this.filenameTextBox.Name = "filenameTextBox";
            this.filenameTextBox.ReadOnly = true;
            this.filenameTextBox.Size = new System.Drawing.Size(324, 20);
            this.filenameTextBox.TabIndex = 0;
            // 
            // projectModifiedDateLabel
            // 
            this.projectModifiedDateLabel.AutoSize = true;
            this.projectModifiedDateLabel.Location = new System.Drawing.Point(134, 93);
            this.projectModifiedDateLabel.Name = "projectModifiedDateLabel";
            this.projectModifiedDateLabel.Size = new System.Drawing.Size(25, 14);
            this.projectModifiedDateLabel.TabIndex = 2;
            this.projectModifiedDateLabel.Text = "N/A";
            // 
            // fileModifiedDateLabel
            // 
            this.fileModifiedDateLabel.AutoSize = true;
            this.fileModifiedDateLabel.Location = new System.Drawing.Point(134, 49);
            this.fileModifiedDateLabel.Name = "fileModifiedDateLabel";
            this.fileModifiedDateLabel.Size = new System.Drawing.Size(25, 14);
            this.fileModifiedDateLabel.TabIndex = 2;
            this.fileModifiedDateLabel.Text = "N/A";
            // 
            // projectFilenameLabel
            // 
            this.projectFilenameLabel.AutoSize = true;
            this.projectFilenameLabel.Location = new System.Drawing.Point(134, 71);
            this.projectFilenameLabel.Name = "projectFilenameLabel";
            this.projectFilenameLabel.Size = new System.Drawing.Size(25, 14);
            this.projectFilenameLabel.TabIndex = 2;
            this.projectFilenameLabel.Text = "N/A";
            // 
            // modifiedDateHelpLabel
            // 
            this.modifiedDateHelpLabel.AutoSize = true;
            this.modifiedDateHelpLabel.Location = new System.Drawing.Point(11, 93);
            this.modifiedDateHelpLabel.Name = "modifiedDateHelpLabel";
            this.modifiedDateHelpLabel.Size = new System.Drawing.Size(127, 14);
            this.modifiedDateHelpLabel.TabIndex = 1;
            this.modifiedDateHelpLabel.Text = "Project Modified Date:";
            // 
            // fileToSendHelpLabel
            // 
            this.fileToSendHelpLabel.AutoSize = true;
            this.fileToSendHelpLabel.Location = new System.Drawing.Point(11, 24);
            this.fileToSendHelpLabel.Name = "fileToSendHelpLabel";
            this.fileToSendHelpLabel.Size = new System.Drawing.Size(74, 14);
            this.fileToSendHelpLabel.TabIndex = 1;
            this.fileToSendHelpLabel.Text = "File to Send:";
            // 
            // fileModifiedDateHelpLabel
            // 
            this.fileModifiedDateHelpLabel.AutoSize = true;
            this.fileModifiedDateHelpLabel.Location = new System.Drawing.Point(11, 49);
            this.fileModifiedDateHelpLabel.Name = "fileModifiedDateHelpLabel";
            this.fileModifiedDateHelpLabel.Size = new System.Drawing.Size(107, 14);
            this.fileModifiedDateHelpLabel.TabIndex = 1;
            this.fileModifiedDateHelpLabel.Text = "File Modified Date:";
            // 
            // projectFilenameHelpLabel
            // 
            this.projectFilenameHelpLabel.AutoSize = true;
            this.projectFilenameHelpLabel.Location = new System.Drawing.Point(11, 71);
            this.projectFilenameHelpLabel.Name = "projectFilenameHelpLabel";
            this.projectFilenameHelpLabel.Size = new System.Drawing.Size(71, 14);
            this.projectFilenameHelpLabel.TabIndex = 1;
            this.projectFilenameHelpLabel.Text = "Project File:";
            // 
            // sendFileButton
            // 
            this.sendFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sendFileButton.Image = global::Fenlelio.FileManager.Properties.Resources.SendFile_16;
            this.sendFileButton.Location = new System.Drawing.Point(384, 84);
            this.sendFileButton.Name = "sendFileButton";
            this.sendFileButton.Size = new System.Drawing.Size(107, 27);
            this.sendFileButton.TabIndex = 2;
            this.sendFileButton.Text = "Send File";
            this.sendFileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.sendFileButton.UseVisualStyleBackColor = true;
            this.sendFileButton.Click += new System.EventHandler(this.sendFileButton_Click);
            // 
            // deleteFileButton
            // 
            this.deleteFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.deleteFileButton.Enabled = false;
            this.deleteFileButton.Image = global::Fenlelio.FileManager.Properties.Resources.Delete_Document_16;
            this.deleteFileButton.Location = new System.Drawing.Point(228, 351);
            this.deleteFileButton.Name = "deleteFileButton";
            this.deleteFileButton.Size = new System.Drawing.Size(97, 27);
            this.deleteFileButton.TabIndex = 3;
            this.deleteFileButton.Text = "Delete File";
            this.deleteFileButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.deleteFileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.deleteFileButton.UseVisualStyleBackColor = true;
            this.deleteFileButton.Click += new System.EventHandler(this.deleteFileButton_Click);
            // 
            // getFileButton
            // 
            this.getFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.getFileButton.Enabled = false;
            this.getFileButton.Image = global::Fenlelio.FileManager.Properties.Resources.GetFile_16;
            this.getFileButton.Location = new System.Drawing.Point(331, 351);
            this.getFileButton.Name = "getFileButton";
            this.getFileButton.Size = new System.Drawing.Size(86, 27);
            this.getFileButton.TabIndex = 4;
            this.getFileButton.Text = "Get File";
            this.getFileButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.getFileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.getFileButton.UseVisualStyleBackColor = true;
            this.getFileButton.Click += new System.EventHandler(this.getFileButton_Click);
            // 
            // restartButton
            // 
            this.restartButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.restartButton.Image = global::Fenlelio.FileManager.Properties.Resources.Triangle_Red_16;
            this.restartButton.Location = new System.Drawing.Point(423, 351);
            this.restartButton.Name = "restartButton";
            this.restartButton.Size = new System.Drawing.Size(86, 27);
            this.restartButton.TabIndex = 5;
            this.restartButton.Text = "Restart";
            this.restartButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.restartButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.restartButton.UseVisualStyleBackColor = true;
            this.restartButton.Click += new System.EventHandler(this.restartButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.refreshButton.Image = global::Fenlelio.FileManager.Properties.Resources.Refresh_16;
            this.refreshButton.Location = new System.Drawing.Point(125, 351);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(97, 27);
            this.refreshButton.TabIndex = 2;
            this.refreshButton.Text = "Refresh List";
            this.refreshButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.refreshButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // commsSetupButton
            // 
            this.commsSetupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.commsSetupButton.Image = global::Fenlelio.FileManager.Properties.Resources.Options_16;
            this.commsSetupButton.Location = new System.Drawing.Point(12, 351);
            this.commsSetupButton.Name = "commsSetupButton";
            this.commsSetupButton.Size = new System.Drawing.Size(107, 27);
            this.commsSetupButton.TabIndex = 1;
            this.commsSetupButton.Text = "Comms Settings";
            this.commsSetupButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.commsSetupButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.commsSetupButton.UseVisualStyleBackColor = true;
            this.commsSetupButton.Click += new System.EventHandler(this.commsSetupButton_Click);
            // 
            // FileManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(521, 411);
            this.Controls.Add(this.currentProjectGroupBox);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.deleteFileButton);
            this.Controls.Add(this.getFileButton);
            this.Controls.Add(this.restartButton);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.commsSetupButton);
            this.MinimumSize = new System.Drawing.Size(537, 300);
            this.Name = "FileManagerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "File Manager";
            this.Shown += new System.EventHandler(this.FileManager_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.currentProjectGroupBox.ResumeLayout(false);
            this.currentProjectGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button commsSetupButton;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Button getFileButton;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button deleteFileButton;
        private System.Windows.Forms.Button sendFileButton;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader filenameColumnHeader;
        private System.Windows.Forms.ColumnHeader filesizeColumnHeader;
        private System.Windows.Forms.ColumnHeader modifiedColumnHeader;
        private System.Windows.Forms.Button restartButton;
        private System.Windows.Forms.GroupBox currentProjectGroupBox;
        private System.Windows.Forms.Label modifiedDateHelpLabel;
        private System.Windows.Forms.Label fileToSendHelpLabel;
        private System.Windows.Forms.Label projectFilenameHelpLabel;
        private System.Windows.Forms.Label projectModifiedDateLabel;
        private System.Windows.Forms.Label projectFilenameLabel;
        private System.Windows.Forms.Button selectFileButton;
        private System.Windows.Forms.TextBox filenameTextBox;
        private System.Windows.Forms.Label fileModifiedDateLabel;
        private System.Windows.Forms.Label fileModifiedDateHelpLabel;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStripStatusLabel connectionStatusLabel;
    }
}
