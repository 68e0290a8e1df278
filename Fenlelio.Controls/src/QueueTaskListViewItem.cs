using System.Windows.Forms;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.Controls
{
    /// <summary>
    /// A row of the task list for one queued task. Its sub-items carry the names that
    /// TaskListListView looks them up by: description, status, start and end time.
    /// </summary>
    public class QueueTaskListViewItem : ListViewItem
    {
        private QueueTask _task;

        public QueueTask Task
        {
            get { return _task; }
        }

        public QueueTaskListViewItem(QueueTask task)
            : base(task.Name)
        {
            _task = task;
            AddSubItem(Properties.Settings.Default.descriptionColumnName, task.Description);
            AddSubItem(Properties.Settings.Default.statusColumnName, "Waiting");
            AddSubItem(Properties.Settings.Default.startTimeColumnName, string.Empty);
            AddSubItem(Properties.Settings.Default.endTimeColumnName, string.Empty);
        }

        private void AddSubItem(string name, string text)
        {
            ListViewSubItem subItem = new ListViewSubItem(this, text);
            subItem.Name = name;
            SubItems.Add(subItem);
        }
    }
}
