/*
 * Lets the user reorder logic diagrams in a dialog. The constructor wraps each given diagram in a
 * list item, and the Up and Down buttons move the selected item one place through MoveSelected.
 * Afterwards the caller reads LogicDiagrams for the new order and OrderChanged to learn whether
 * any move happened. The list passed in is only read, and only the list box items move.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace RLExpress.ProjectTree
{
    /// <summary>
    /// Lists the diagrams; Up and Down move the selected one. LogicDiagrams holds the new order.
    /// </summary>
    internal class FormReorderDiagrams : Form
    {
        private ListBox ListDiagrams = new ListBox();
        private Button ButtonUp = new Button();
        private Button ButtonDown = new Button();
        private Button ButtonOK = new Button();
        private Button ButtonCancel = new Button();

        /// <summary>
        /// Set by any move, even if later moves restore the first order, and never cleared.
        /// </summary>
        private bool m_OrderChanged = false;
        public bool OrderChanged { get { return m_OrderChanged; } }

        public List<TreeNodeLogicDiagram> LogicDiagrams
        {
            get
            {
                // Builds a fresh list on each read, in the list box's current order from top to
                // bottom.
                List<TreeNodeLogicDiagram> diagrams = new List<TreeNodeLogicDiagram>();

                foreach (ListItemLogicDiagram item in ListDiagrams.Items)
                {
                    diagrams.Add(item.LogicDiagram);
                }

                return diagrams;
            }
        }

        public FormReorderDiagrams(List<TreeNodeLogicDiagram> LogicDiagrams)
        {
            Text = "Reorder Diagrams";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 230);

            ListDiagrams.SetBounds(12, 12, 195, 206);
            foreach (TreeNodeLogicDiagram diagram in LogicDiagrams)
            {
                ListDiagrams.Items.Add(new ListItemLogicDiagram(diagram));
            }

            ButtonUp.SetBounds(213, 12, 75, 23);
            ButtonUp.Text = "Up";
            // Offsets count places in the list: -1 moves towards the top and 1 towards the bottom.
            ButtonUp.Click += delegate { MoveSelected(-1); };
            ButtonDown.SetBounds(213, 41, 75, 23);
            ButtonDown.Text = "Down";
            ButtonDown.Click += delegate { MoveSelected(1); };
            ButtonOK.SetBounds(213, 166, 75, 23);
            ButtonOK.Text = "OK";
            ButtonOK.DialogResult = DialogResult.OK;
            ButtonCancel.SetBounds(213, 195, 75, 23);
            ButtonCancel.Text = "Cancel";
            ButtonCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { ListDiagrams, ButtonUp, ButtonDown, ButtonOK, ButtonCancel });
            AcceptButton = ButtonOK;
            CancelButton = ButtonCancel;
        }

        /// <summary>
        /// Moves the selected diagram by Offset places; at either end nothing moves.
        /// </summary>
        private void MoveSelected(int Offset)
        {
            // Is -1 when nothing is selected, and the guard below then moves nothing.
            int index = ListDiagrams.SelectedIndex;

            // Example: with 3 items, index 2 and Offset 1 give 3, which is past the end, so
            // nothing moves.
            if (index < 0 || index + Offset < 0 || index + Offset >= ListDiagrams.Items.Count) return;

            object item = ListDiagrams.Items[index];
            ListDiagrams.Items.RemoveAt(index);
            ListDiagrams.Items.Insert(index + Offset, item);
            // Reselects the moved item so that repeated clicks keep moving the same diagram.
            ListDiagrams.SelectedIndex = index + Offset;
            m_OrderChanged = true;
        }
    }
}
