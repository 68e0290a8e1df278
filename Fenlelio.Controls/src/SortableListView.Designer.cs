using System.ComponentModel;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    partial class SortableListView
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ColumnClick += new ColumnClickEventHandler(this.SortableListView_ColumnClick);
            this.ResumeLayout(false);
        }
    }
}
