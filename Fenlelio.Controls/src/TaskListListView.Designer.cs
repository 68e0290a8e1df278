namespace Fenlelio.Controls
{
    partial class TaskListListView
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          Fenlelio.Controls.ListViewColumnSorter listViewColumnSorter1 = new Fenlelio.Controls.ListViewColumnSorter();
          this.listView1 = new Fenlelio.Controls.SortableListView();
          this.columnName = new System.Windows.Forms.ColumnHeader();
          this.columnDescription = new System.Windows.Forms.ColumnHeader();
          this.columnStatus = new System.Windows.Forms.ColumnHeader();
          this.columnTimeStarted = new System.Windows.Forms.ColumnHeader();
          this.columnTimeFinished = new System.Windows.Forms.ColumnHeader();
          this.imageList1 = new System.Windows.Forms.ImageList(this.components);
          this.SuspendLayout();
          // 
          // listView1
          // 
          this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnDescription,
            this.columnStatus,
            this.columnTimeStarted,
            this.columnTimeFinished});
          listViewColumnSorter1.SortColumn = 0;
          listViewColumnSorter1.SortOrder = System.Windows.Forms.SortOrder.None;
          this.listView1.ColumnSorter = listViewColumnSorter1;
          this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
          this.listView1.FullRowSelect = true;
          this.listView1.Location = new System.Drawing.Point(0, 0);
          this.listView1.Name = "listView1";
          this.listView1.ShowItemToolTips = true;
          this.listView1.Size = new System.Drawing.Size(450, 300);
          this.listView1.TabIndex = 0;
          this.listView1.UseCompatibleStateImageBehavior = false;
          this.listView1.View = System.Windows.Forms.View.Details;
          // 
          // columnName
          // 
          this.columnName.Text = "Name";
          this.columnName.Width = 120;
          // 
          // columnDescription
          // 
          this.columnDescription.Text = "Description";
          this.columnDescription.Width = 150;
          // 
          // columnStatus
          // 
          this.columnStatus.Text = "Status";
          this.columnStatus.Width = 150;
          // 
          // columnTimeStarted
          // 
          this.columnTimeStarted.Text = "Start Time";
          // 
          // columnTimeFinished
          // 
          this.columnTimeFinished.Text = "End Time";
          // 
          // imageList1
          // 
          this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
          this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
          this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
          // 
          // TaskListListView
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.listView1);
          this.Name = "TaskListListView";
          this.Size = new System.Drawing.Size(450, 300);
          this.ResumeLayout(false);

        }

        #endregion

        private SortableListView listView1;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnStatus;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader columnDescription;
        private System.Windows.Forms.ColumnHeader columnTimeStarted;
        private System.Windows.Forms.ColumnHeader columnTimeFinished;
    }
}
