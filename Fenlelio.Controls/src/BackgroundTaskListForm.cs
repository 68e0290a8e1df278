/*
 * A Windows Forms window that lists background queue tasks in a TaskListListView, with options to
 * stay on top, hide itself when the list reports that all tasks completed, and remove finished
 * rows. A user close or the Hide button only hides the window, so the same instance keeps its rows
 * and can be shown again.
 */
using System;
using System.Windows.Forms;
using Fenlelio.Controls.Properties;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.Controls
{
	/// <summary>
	/// 	Form to display a task list.
	/// </summary>
	public class BackgroundTaskListForm : Form
	{
		private System.ComponentModel.IContainer components;
		private TaskListListView listView1;
		private CheckBox checkBoxAlwaysOnTop;
		private CheckBox checkBoxCloseOnCompletion;
		private Button buttonHide;
		private Button buttonClearItems;

		public TaskListListView TaskList
		{
			get { return listView1; }
		}

		/// <summary>
		/// Exposing the checkboxes lets outside code read or preset both options.
		/// </summary>
		public CheckBox AlwaysOnTopCheckBox
		{
			get { return checkBoxAlwaysOnTop; }
		}

		public CheckBox CloseOnCompletionCheckBox
		{
			get { return checkBoxCloseOnCompletion; }
		}

		public BackgroundTaskListForm()
		{
			InitializeComponent();

			// listView1 only exists after InitializeComponent.
			listView1.TaskListCompleted += listView1_TaskListCompleted;
		}

		private void listView1_TaskListCompleted(object sender, QueueTaskListCompletedEventArgs e)
		{
			// Hides only on Success, so a failed run leaves the window showing.
			if (checkBoxCloseOnCompletion.Checked && e.CompletedState == eQueueTaskListCompletedState.AllTasksCompleted)
				Hide();
		}

		private void checkBoxAlwaysOnTop_CheckedChanged(object sender, EventArgs e)
		{
			// TopMost tracks the checkbox on every change, so unchecking releases the pin again.
			TopMost = ((CheckBox) sender).Checked;
		}

		private void buttonHide_Click(object sender, EventArgs e)
		{
			Hide();
		}


		private void buttonClearItems_Click(object sender, EventArgs e)
		{
			foreach (QueueTaskListViewItem item in listView1.Items)
			{
				// Finished means started and no longer executing. Queued tasks still have
				// StartTime at MinValue, so they stay.
				if (!item.Task.TaskExecuting && item.Task.StartTime != DateTime.MinValue)
					item.Remove();
			}
		}

		private void BackgroundTaskListForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a user close is turned into a hide, which keeps the job list. Application exit
			// or Windows shutdown still closes the form normally.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				Hide();
				// Cancelling stops the close, so the form is not disposed and a later Show reuses
				// it with its list intact.
				e.Cancel = true;
			}
		}

		#region windows forms inbuilts.
		/// <summary>
		/// 	Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null and only base.Dispose
			// runs.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			listView1 = new TaskListListView();
			checkBoxAlwaysOnTop = new CheckBox();
			checkBoxCloseOnCompletion = new CheckBox();
			buttonHide = new Button();
			buttonClearItems = new Button();
			SuspendLayout();
			// 
			// listView1
			// 
			listView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			listView1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			listView1.Location = new System.Drawing.Point(12, 12);
			listView1.Name = "listView1";
			listView1.Size = new System.Drawing.Size(642, 130);
			listView1.TabIndex = 0;
			// 
			// checkBoxAlwaysOnTop
			// 
			checkBoxAlwaysOnTop.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			checkBoxAlwaysOnTop.AutoSize = true;
			checkBoxAlwaysOnTop.Location = new System.Drawing.Point(12, 148);
			checkBoxAlwaysOnTop.Name = "checkBoxAlwaysOnTop";
			checkBoxAlwaysOnTop.Size = new System.Drawing.Size(96, 17);
			checkBoxAlwaysOnTop.TabIndex = 1;
			checkBoxAlwaysOnTop.Text = "Always on Top";
			checkBoxAlwaysOnTop.UseVisualStyleBackColor = true;
			checkBoxAlwaysOnTop.CheckedChanged += checkBoxAlwaysOnTop_CheckedChanged;
			// 
			// checkBoxCloseOnCompletion
			// 
			checkBoxCloseOnCompletion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			checkBoxCloseOnCompletion.AutoSize = true;
			checkBoxCloseOnCompletion.Location = new System.Drawing.Point(12, 171);
			checkBoxCloseOnCompletion.Name = "checkBoxCloseOnCompletion";
			checkBoxCloseOnCompletion.Size = new System.Drawing.Size(163, 17);
			checkBoxCloseOnCompletion.TabIndex = 1;
			checkBoxCloseOnCompletion.Text = "Close When Tasks Complete";
			checkBoxCloseOnCompletion.UseVisualStyleBackColor = true;
			// 
			// buttonHide
			// 
			buttonHide.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonHide.Location = new System.Drawing.Point(578, 165);
			buttonHide.Name = "buttonHide";
			buttonHide.Size = new System.Drawing.Size(75, 23);
			buttonHide.TabIndex = 2;
			buttonHide.Text = "Hide";
			buttonHide.UseVisualStyleBackColor = true;
			buttonHide.Click += buttonHide_Click;
			// 
			// buttonClearItems
			// 
			buttonClearItems.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonClearItems.Location = new System.Drawing.Point(421, 165);
			buttonClearItems.Name = "buttonClearItems";
			buttonClearItems.Size = new System.Drawing.Size(151, 23);
			buttonClearItems.TabIndex = 3;
			buttonClearItems.Text = "Remove Completed Items";
			buttonClearItems.UseVisualStyleBackColor = true;
			buttonClearItems.Click += buttonClearItems_Click;
			// 
			// BackgroundTaskListForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(665, 198);
			Controls.Add(buttonClearItems);
			Controls.Add(buttonHide);
			Controls.Add(checkBoxCloseOnCompletion);
			Controls.Add(checkBoxAlwaysOnTop);
			Controls.Add(listView1);
			Icon = Resources.BackgroundTask;
			MinimumSize = new System.Drawing.Size(450, 200);
			Name = "BackgroundTaskListForm";
			Text = "Background Tasks";
			FormClosing += BackgroundTaskListForm_FormClosing;
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
