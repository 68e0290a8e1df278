using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    namespace TabControlSplit
    {
        partial class TabControlSplit
        {

            // UserControl overrides dispose to clean up the component list.
            [System.Diagnostics.DebuggerNonUserCode()]
            protected override void Dispose(bool disposing)
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            //Required by the Windows Form Designer
            private System.ComponentModel.IContainer components;

            //NOTE: The following procedure is required by the Windows Form Designer
            //It can be modified using the Windows Form Designer.  
            //Do not modify it using the code editor.
            [System.Diagnostics.DebuggerStepThrough()]
            private void InitializeComponent()
            {
                this.TabSplitter = new Splitter();
                this.TabControlSecondary = new TabControl();
                this.TabControlPrimary = new TabControl();
                this.SuspendLayout();
                // 
                // _TabSplitter
                // 
                this.TabSplitter.BackColor = SystemColors.Control;
                this.TabSplitter.Dock = DockStyle.Bottom;
                this.TabSplitter.Location = new System.Drawing.Point(1, 167);
                this.TabSplitter.Name = "TabSplitter";
                this.TabSplitter.Size = new System.Drawing.Size(438, 4);
                this.TabSplitter.TabIndex = 0;
                this.TabSplitter.TabStop = false;
                this.TabSplitter.DoubleClick += this.TabSplitter_DoubleClick;
                // 
                // _TabControlSecondary
                // 
                this.TabControlSecondary.Dock = DockStyle.Bottom;
                this.TabControlSecondary.Location = new System.Drawing.Point(1, 171);
                this.TabControlSecondary.Multiline = true;
                this.TabControlSecondary.Name = "TabControlSecondary";
                this.TabControlSecondary.SelectedIndex = 0;
                this.TabControlSecondary.Size = new System.Drawing.Size(438, 188);
                this.TabControlSecondary.TabIndex = 1;
                this.TabControlSecondary.Enter += this.TabControlPrimary_Enter;
                this.TabControlSecondary.Selected += this.TabControl_Selected;
                this.TabControlSecondary.MouseClick += this.TabControl_MouseClick;
                // 
                // _TabControlPrimary
                // 
                this.TabControlPrimary.Dock = DockStyle.Fill;
                this.TabControlPrimary.Location = new System.Drawing.Point(1, 1);
                this.TabControlPrimary.Multiline = true;
                this.TabControlPrimary.Name = "TabControlPrimary";
                this.TabControlPrimary.SelectedIndex = 0;
                this.TabControlPrimary.Size = new System.Drawing.Size(438, 166);
                this.TabControlPrimary.TabIndex = 2;
                this.TabControlPrimary.Enter += this.TabControlPrimary_Enter;
                this.TabControlPrimary.Selected += this.TabControl_Selected;
                this.TabControlPrimary.MouseClick += this.TabControl_MouseClick;
                // 
                // TabControlSplit
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.TabControlPrimary);
                this.Controls.Add(this.TabSplitter);
                this.Controls.Add(this.TabControlSecondary);
                this.Name = "TabControlSplit";
                this.Padding = new Padding(1);
                this.Size = new System.Drawing.Size(440, 360);
                this.Resize += this.TabControlSplit_Resize;
                this.ResumeLayout(false);
            }
            private Splitter TabSplitter;
            private TabControl TabControlSecondary;
            private TabControl TabControlPrimary;
        }
    }
}
