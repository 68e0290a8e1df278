namespace Fenlelio.SolmeRen.DeviceSync
{
	partial class SyncStatusPanel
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
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.StatusStripDevice = new System.Windows.Forms.StatusStrip();
			this.StatusStripProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.StatusStripLabelCommsSettings = new System.Windows.Forms.ToolStripStatusLabel();
			this.SplitStatusTasks = new System.Windows.Forms.SplitContainer();
			this.ListViewCheck = new System.Windows.Forms.ListView();
			this.ColumnFeature = new System.Windows.Forms.ColumnHeader();
			this.ColumnFeatureStatus = new System.Windows.Forms.ColumnHeader();
			this.ListViewCurrentTasks = new Fenlelio.Controls.TaskListListView();
			this.StatusStripDevice.SuspendLayout();
			this.SplitStatusTasks.Panel1.SuspendLayout();
			this.SplitStatusTasks.Panel2.SuspendLayout();
			this.SplitStatusTasks.SuspendLayout();
			this.SuspendLayout();
			// 
			// StatusStripDevice
			// 
			this.StatusStripDevice.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.StatusStripProgress,
			this.StatusStripLabelCommsSettings});
			this.StatusStripDevice.Location = new System.Drawing.Point(0, 344);
			this.StatusStripDevice.Name = "StatusStripDevice";
			this.StatusStripDevice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.StatusStripDevice.Size = new System.Drawing.Size(538, 22);
			this.StatusStripDevice.SizingGrip = false;
			this.StatusStripDevice.TabIndex = 0;
			// 
			// StatusStripProgress
			// 
			this.StatusStripProgress.Name = "StatusStripProgress";
			this.StatusStripProgress.Size = new System.Drawing.Size(200, 16);
			this.StatusStripProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// StatusStripLabelCommsSettings
			// 
			this.StatusStripLabelCommsSettings.Name = "StatusStripLabelCommsSettings";
			this.StatusStripLabelCommsSettings.Size = new System.Drawing.Size(0, 17);
			// 
			// SplitStatusTasks
			// 
			this.SplitStatusTasks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SplitStatusTasks.Location = new System.Drawing.Point(0, 0);
			this.SplitStatusTasks.Name = "SplitStatusTasks";
			this.SplitStatusTasks.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// SplitStatusTasks.Panel1
			// 
			this.SplitStatusTasks.Panel1.Controls.Add(this.ListViewCheck);
			// 
			// SplitStatusTasks.Panel2
			// 
			this.SplitStatusTasks.Panel2.Controls.Add(this.ListViewCurrentTasks);
			this.SplitStatusTasks.Size = new System.Drawing.Size(538, 344);
			this.SplitStatusTasks.SplitterDistance = 168;
			this.SplitStatusTasks.TabIndex = 2;
			// 
			// ListViewCheck
			// 
			this.ListViewCheck.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ListViewCheck.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.ColumnFeature,
			this.ColumnFeatureStatus});
			this.ListViewCheck.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListViewCheck.FullRowSelect = true;
			this.ListViewCheck.GridLines = true;
			this.ListViewCheck.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ListViewCheck.Location = new System.Drawing.Point(0, 0);
			this.ListViewCheck.MultiSelect = false;
			this.ListViewCheck.Name = "ListViewCheck";
			this.ListViewCheck.Size = new System.Drawing.Size(538, 168);
			this.ListViewCheck.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ListViewCheck.TabIndex = 0;
			this.ListViewCheck.UseCompatibleStateImageBehavior = false;
			this.ListViewCheck.View = System.Windows.Forms.View.Details;
			// 
			// ColumnFeature
			// 
			this.ColumnFeature.Text = "Feature";
			// 
			// ColumnFeatureStatus
			// 
			this.ColumnFeatureStatus.Text = "Status";
			// 
			// ListViewCurrentTasks
			// 
			this.ListViewCurrentTasks.AllowCancel = true;
			this.ListViewCurrentTasks.AllowUserSorting = false;
			this.ListViewCurrentTasks.AutoResizeNameColumn = true;
			this.ListViewCurrentTasks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ListViewCurrentTasks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListViewCurrentTasks.Location = new System.Drawing.Point(0, 0);
			this.ListViewCurrentTasks.Name = "ListViewCurrentTasks";
			this.ListViewCurrentTasks.Size = new System.Drawing.Size(538, 172);
			this.ListViewCurrentTasks.StopExecutingTasksOnError = false;
			this.ListViewCurrentTasks.TabIndex = 0;
			this.ListViewCurrentTasks.TaskListCompleted += new Fenlelio.ExecutionQueue.QueueTask.QueueTaskListStoppedEventHandler(this.ListViewCurrentTasks_TaskListCompleted);
			// 
			// SyncStatusPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.SplitStatusTasks);
			this.Controls.Add(this.StatusStripDevice);
			this.Name = "SyncStatusPanel";
			this.Size = new System.Drawing.Size(538, 366);
			this.StatusStripDevice.ResumeLayout(false);
			this.StatusStripDevice.PerformLayout();
			this.SplitStatusTasks.Panel1.ResumeLayout(false);
			this.SplitStatusTasks.Panel2.ResumeLayout(false);
			this.SplitStatusTasks.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.StatusStrip StatusStripDevice;
		private System.Windows.Forms.ToolStripProgressBar StatusStripProgress;
		private System.Windows.Forms.SplitContainer SplitStatusTasks;
		private System.Windows.Forms.ToolStripStatusLabel StatusStripLabelCommsSettings;
		private System.Windows.Forms.ListView ListViewCheck;
		private System.Windows.Forms.ColumnHeader ColumnFeature;
		private System.Windows.Forms.ColumnHeader ColumnFeatureStatus;
		private Fenlelio.Controls.TaskListListView ListViewCurrentTasks;
	}
}
