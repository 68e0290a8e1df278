using System.Windows.Forms;

namespace SolmeRen.SolmeRenTasks
{
    /// <summary>
    /// An entry of the task pane list. It keeps the task pane item so that activating the entry
    /// runs that task.
    /// </summary>
    internal class TaskPaneListViewItem : ListViewItem
    {
        private ITaskPaneItem _taskPaneItem;

        public ITaskPaneItem TaskPaneItem
        {
            get { return _taskPaneItem; }
        }

        public TaskPaneListViewItem(ITaskPaneItem taskPaneItem)
        {
            _taskPaneItem = taskPaneItem;
            this.Text = taskPaneItem.Name;
            this.ToolTipText = taskPaneItem.TooltipText;
            this.ImageKey = taskPaneItem.ImageKey;
        }
    }
}
