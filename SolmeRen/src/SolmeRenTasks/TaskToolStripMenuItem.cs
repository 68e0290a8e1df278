/*
 * A menu item that shows a task pane item's name, tooltip and small image, and keeps a reference
 * to that item, exposing it and its group name.
 */
using System.Windows.Forms;

namespace SolmeRen.SolmeRenTasks
{
    internal class TaskToolStripMenuItem : ToolStripMenuItem
    {
        private ITaskPaneItem _taskPaneItem;

        public string GroupName
        {
            get { return _taskPaneItem.GroupName; }
        }

        public ITaskPaneItem TaskPaneItem
        {
            get { return _taskPaneItem; }
        }

        public TaskToolStripMenuItem(ITaskPaneItem taskPaneItem)
        {
            _taskPaneItem = taskPaneItem;
            this.Text = taskPaneItem.Name;
            this.ToolTipText = taskPaneItem.TooltipText;
            this.Image = ImageLists.SmallImageList.Images[taskPaneItem.ImageKey];
        }
    }
}
