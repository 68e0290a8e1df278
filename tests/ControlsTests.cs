/*
 * Drives controls of Fenlelio.Controls in process: each control is docked into a shown Form, and
 * Application.DoEvents stands in for a message loop. Protected handlers are called through small
 * subclasses instead of through real mouse input. GatedTask holds queue tasks on one shared event,
 * so the statuses shown while they wait can be checked before they are released.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Fenlelio.Controls;
using Fenlelio.Controls.TabControlSplit;
using Fenlelio.ExecutionQueue;
using Xunit;

namespace Fenlelio.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Queue task that blocks on the gate and then reports its error text; a null error makes
        /// it succeed, and any other text makes it fail.
        /// </summary>
        private class GatedTask : QueueTask
        {
            private readonly ManualResetEvent _gate;
            private readonly string _error;

            public GatedTask(string name, ManualResetEvent gate, string error) : base(name, name + " job")
            {
                _gate = gate;
                _error = error;
            }

            protected override eQueueTaskSuccessState Execute()
            {
                // The wait is bounded at 20 seconds so that a test which never sets the gate
                // cannot hang; after a timeout the task goes on as if it had been released.
                _gate.WaitOne(20000);
                AddErrorMessage(_error);
                return _error == null ? eQueueTaskSuccessState.Success : eQueueTaskSuccessState.Failure;
            }
        }

        private class ClickableListView : SortableListView
        {
            public void ClickColumn(int column) { OnColumnClick(new ColumnClickEventArgs(column)); }
        }

        private class DrivenCanvas : DrawingCanvas
        {
            public void Wheel(int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta)); }
            public void Drag(DragEventArgs e) { OnDragOver(e); }
        }

        /// <summary>
        /// Polls the condition while pumping messages every 5 ms, and gives up silently after 20
        /// seconds so that the caller's assertions report the failure.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            DateTime until = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        private static Form Show(Control control)
        {
            Form form = new Form();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            // One pump lets the control create its handle and lay itself out before the test
            // touches it; disposing the returned form disposes the control with it.
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void TaskListShowsTasksRunningAndHidesWhenAllComplete()
        {
            using (BackgroundTaskListForm form = new BackgroundTaskListForm())
            {
                form.Show();
                // With this box checked, the form hides itself once every task has ended, which
                // the last assertion checks.
                form.CloseOnCompletionCheckBox.Checked = true;
                List<eQueueTaskListCompletedState> states = new List<eQueueTaskListCompletedState>();
                form.TaskList.TaskListCompleted += (s, e) => states.Add(e.CompletedState);
                ManualResetEvent gate = new ManualResetEvent(false);
                // Both tasks share one gate, so neither can finish before gate.Set; copy will
                // succeed and load will fail with "disk full".
                QueueTaskListViewItem copy = form.TaskList.AddTask(new GatedTask("copy", gate, null));
                QueueTaskListViewItem load = form.TaskList.AddTask(new GatedTask("load", gate, "disk full"));
                Assert.Equal(new[] { "copy", "load" }, form.TaskList.Items.Select(i => i.Text));

                form.TaskList.StartExecutingTasks();
                // Straight after starting, only the first task runs and the second waits its turn.
                Assert.Equal("Running", copy.SubItems["status"].Text);
                Assert.Equal("Waiting", load.SubItems["status"].Text);
                gate.Set();
                Pump(() => states.Count > 0);

                // The list as a whole still counts as completed even though one task failed.
                Assert.Equal(eQueueTaskListCompletedState.AllTasksCompleted, Assert.Single(states));
                Assert.Equal("Task Completed", copy.SubItems["status"].Text);
                Assert.Equal("Task Failed: disk full", load.SubItems["status"].Text);
                Assert.NotEqual(string.Empty, load.SubItems["endTime"].Text);
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void SortableListViewSortsByClickedColumnAndRestoresColumns()
        {
            ClickableListView list = new ClickableListView();
            list.View = View.Details;
            list.Columns.Add("Name");
            list.Columns.Add("Size");
            // The rows are Name b, a, c with Size 2, 3, 1.
            foreach (string[] row in new[] { new[] { "b", "2" }, new[] { "a", "3" }, new[] { "c", "1" } })
                list.Items.Add(new ListViewItem(row));
            using (Show(list))
            {
                // The first click on Size sorts by it ascending: sizes 1, 2, 3 give the names c,
                // b, a.
                list.ClickColumn(1);
                Assert.Equal("cba", string.Concat(list.Items.Cast<ListViewItem>().Select(i => i.Text)));
                // A second click on the same column flips the sort to descending: sizes 3, 2, 1
                // give a, b, c.
                list.ClickColumn(1);
                Assert.Equal(SortOrder.Descending, list.Sorting);
                Assert.Equal("abc", string.Concat(list.Items.Cast<ListViewItem>().Select(i => i.Text)));

                list.Columns[0].Width = 70;
                list.Columns[1].DisplayIndex = 0;
                ListViewColumnDisplay[] saved = list.ListViewState.ListViewColumnDisplays;
                // The stored layout holds width 70 with Size shown first; RestoreListViewColumns
                // must undo the width change and the column removal that follow.
                list.StoreListViewColumns();
                list.Columns[0].Width = 30;
                list.Columns.RemoveAt(1);
                list.RestoreListViewColumns();
                list.ListViewState.ListViewColumnDisplays = saved;

                Assert.Equal(new[] { "Name", "Size" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(70, list.Columns[0].Width);
                Assert.Equal(0, list.Columns[1].DisplayIndex);
            }
        }

        private static void Fill(TreeView tree)
        {
            tree.Nodes.Clear();
            // Each call rebuilds the tree with new node objects of the same texts, so a restored
            // state can only find them by their text paths.
            tree.Nodes.Add("A").Nodes.Add("A1").Nodes.Add("A1x");
            tree.Nodes.Add("B").Nodes.Add("B1");
        }

        [Fact]
        public void TreeViewStateRestoresExpandedAndSelectedNodes()
        {
            FenlelioTreeView tree = new FenlelioTreeView();
            using (Show(tree))
            {
                Fill(tree);
                tree.Nodes[0].Expand();
                tree.Nodes[0].Nodes[0].Expand();
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                string[] expanded = tree.TreeViewState.ExpandedNodes;
                string selected = tree.TreeViewState.SelectedNode;
                // Expanded nodes are given as backslash-separated paths of node texts.
                Assert.Equal(new[] { "A", @"A\A1" }, expanded);

                Fill(tree);
                // B is expanded this time, so restoring the state must also collapse it.
                tree.Nodes[1].Expand();
                tree.TreeViewState.ExpandedNodes = expanded;
                tree.TreeViewState.SelectedNode = selected;

                Assert.True(tree.Nodes[0].IsExpanded && tree.Nodes[0].Nodes[0].IsExpanded);
                Assert.False(tree.Nodes[1].IsExpanded);
                // The selection resolves to the new A1x node through its path.
                Assert.Same(tree.Nodes[0].Nodes[0].Nodes[0], tree.SelectedNode);
            }
        }

        [Fact]
        public void IPAddressControlTakesAndReturnsAddressesAndRefusesBadOnes()
        {
            IPAddressControl box = new IPAddressControl();
            using (Show(box))
            {
                bool changed = false;
                box.ValueChanged += (s, e) => changed = true;
                box.Value = IPAddress.Parse("10.1.2.3");
                Assert.True(changed);
                Assert.Equal("10.1.2.3", box.Text);
                Assert.Equal(IPAddress.Parse("10.1.2.3"), box.Value);

                changed = false;
                // An octet that is not a number raises no ValueChanged and leaves Value null.
                box.Text = "10.1.2.x";
                Assert.False(changed);
                Assert.Null(box.Value);
            }
        }

        [Fact]
        public void UtcOffsetBoxGivesChosenOffset()
        {
            UtcOffsetComboBox box = new UtcOffsetComboBox();
            using (Show(box))
            {
                box.SelectedItem = "+05:45";
                Assert.Equal(new[] { 5, 45 }, new[] { box.Hour, box.Minute });
                box.SelectedItem = "-00:30";
                // With a zero hour the sign moves onto the minute: minus half an hour gives hour 0
                // and minute -30.
                Assert.Equal(new[] { 0, -30 }, new[] { box.Hour, box.Minute });
            }
        }

        [Fact]
        public void DrawingCanvasRaisesDrawDragAndKeyBoundEvents()
        {
            DrivenCanvas canvas = new DrivenCanvas();
            using (Show(canvas))
            {
                List<string> events = new List<string>();
                canvas.DrawEvent += (s, e) => events.Add("draw " + e.GraphicsContext.PageScale);
                canvas.PanEvent += (s, e) => events.Add("pan " + canvas.PanX + "," + canvas.PanY);
                canvas.ZoomEvent += (s, e) => events.Add("zoom " + canvas.ZoomLevel);
                // Refresh paints at once, so DrawEvent has fired before the assertion runs.
                canvas.Refresh();
                Assert.Equal("draw 1", events.Last());

                // Right-drag pan: 50 pixels right of the start point pans X by -5 on each DragOver. The
                // pan data is what MouseDown hands DoDragDrop, whose X11 loop needs a real button release.
                Type panData = typeof(DrawingCanvas).Assembly.GetType("Fenlelio.Controls.DrawingCanvasPanDragDropData");
                // The drag data type is internal, so it is reached by name; the DataObject format
                // is its full name, and the payload starts at the canvas origin and carries the
                // canvas itself.
                DataObject data = new DataObject(panData.FullName, Activator.CreateInstance(panData, Point.Empty, canvas));
                Point screen = canvas.PointToScreen(new Point(50, 0));
                // DragEventArgs take screen coordinates, and key state 2 is the right mouse
                // button.
                canvas.Drag(new DragEventArgs(data, 2, screen.X, screen.Y, DragDropEffects.Scroll, DragDropEffects.Scroll));
                Assert.Equal("pan -5,0", events.Last());

                // The bare wheel pans Y by default; bound to no key, zoom takes the bare wheel.
                canvas.Wheel(120);
                // One notch of 120 moves Y by 40, while X keeps the -5 from the drag.
                Assert.Equal("pan -5,40", events.Last());
                canvas.ZoomKey = Keys.None;
                canvas.PanYKey = Keys.Alt;
                // With zoom unbound and pan Y moved to Alt, the same bare notch now zooms, raising
                // the level to 2.
                canvas.Wheel(120);
                Assert.Contains("zoom 2", events);
            }
        }

        [Fact]
        public void SplitTabControlSplitsAndRejoins()
        {
            TabControlSplit split = new TabControlSplit();
            using (Show(split))
            {
                TabPage a = new TabPage("a"), b = new TabPage("b");
                split.Add(a);
                split.Add(b);
                // Each page is hosted by one of the split's inner tab controls, and the first page
                // added lands in the primary one.
                TabControl primary = (TabControl)a.Parent;

                // Swapping b moves it into a second pane, and both panes then show.
                split.SwapTabPane(b);
                TabControl secondary = (TabControl)b.Parent;
                Assert.NotSame(primary, secondary);
                Assert.True(primary.Visible && secondary.Visible);

                split.Remove(a);
                // Once the primary pane is empty, the remaining page moves back into it and the
                // secondary pane hides.
                Assert.Same(primary, b.Parent);
                Assert.False(secondary.Visible);

                split.Add(a, TabControlSplit.eTabPane.Secondary);
                // Swapping a out of the secondary pane empties that pane again, and the pages then
                // read b followed by a.
                split.SwapTabPane(a);
                Assert.Equal(new[] { b, a }, split.TabPages);
                Assert.False(secondary.Visible);
            }
        }
    }
}
