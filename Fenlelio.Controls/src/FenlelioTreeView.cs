using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Fenlelio.Controls
{
    public partial class FenlelioTreeView : TreeView
    {

        private const int GWL_STYLE = -16;
        private const int WS_VSCROLL = 0x200000;
        private const int WS_HSCROLL = 0x100000;

        private bool _labelEditOnF2;
        private TreeViewState _treeViewState;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        public FenlelioTreeView()
        {
            InitializeComponent();
            _treeViewState = new TreeViewState(this);
        }

        #region Properties

        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Allows F2 to put the selected node into edit mode, if LabelEdit is true.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool LabelEditOnF2
        {
            get
            {
                return _labelEditOnF2;
            }
            set
            {
                _labelEditOnF2 = value;
            }
        }

        public bool VerticalScrollBarVisible
        {
            get
            {
                bool vScrollVisible = false;
                // Reading Handle creates the window if it does not exist yet.
                int style = GetWindowLong(Handle, GWL_STYLE);
                if ((style & WS_VSCROLL) != 0)
                {
                    vScrollVisible = true;
                }
                return vScrollVisible;
            }
        }

        public bool HorizontalScrollBarVisible
        {
            get
            {
                bool hScrollVisible = false;
                int style = GetWindowLong(Handle, GWL_STYLE);
                if ((style & WS_HSCROLL) != 0)
                {
                    hScrollVisible = true;
                }
                return hScrollVisible;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get the current width the TreeView would need to horizontally display all the nodes in the 
        /// TreeView control.
        /// This method takes into account the vertical scrollbar, if one is currently visible,
        /// and the Margin property.
        /// </summary>
        /// <returns>The number of pixels wide the TreeView would need to horizontally display all the nodes
        /// in the TreeView control.</returns>
        public int GetMinimumWidthToDisplayAllNodes()
        {
            // The parameterless overload passes true, so it counts visible nodes only.
            int width = DetermineMinimumWidthToDisplayAllNodes(this.Nodes, true, 1);
            return width;
        }

        /// <summary>
        /// Get the current width the TreeView would need to horizontally display all the nodes in the 
        /// TreeView control.
        /// This method takes into account the vertical scrollbar, if one is currently visible,
        /// and the Margin property.
        /// </summary>
        /// <param name="includeVisibleNodesOnly">Specifies whether all nodes in the TreeView should be 
        /// taken into consideration (if false), or only visible nodes (if true).</param>
        /// <returns>The number of pixels wide the TreeView would need to horizontally display all the nodes
        /// in the TreeView control.</returns>
        public int GetMinimumWidthToDisplayAllNodes(bool includeVisibleNodesOnly)
        {
            int width = DetermineMinimumWidthToDisplayAllNodes(this.Nodes, includeVisibleNodesOnly, 1);
            return width;
        }

        /// <summary>
        /// Sorts the tree nodes. Preserve SelectedNode in the process.
        /// </summary>
        public new void Sort()
        {
            TreeNode selectedNode = this.SelectedNode;
            base.Sort();
            // Restores the same TreeNode object that was selected before sorting. If nothing was
            // selected, null is assigned.
            this.SelectedNode = selectedNode;
        }

        public TreeViewState TreeViewState
        {
            get { return this._treeViewState; }
            set { this._treeViewState = value; }
        }

        #endregion

        #region Protected methods

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Selecting before base.OnMouseDown lets MouseDown handlers, such as one opening a
                // context menu, see the clicked node.
                TreeNode node = GetNodeAt(new System.Drawing.Point(e.X, e.Y));
                if (node != null)
                {
                    SelectedNode = node;
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Supress keyboard events if editing a node
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning false while a label is being edited keeps keys from being taken as
            // shortcuts, so they reach the edit box.
            if (this.SelectedNode != null && this.SelectedNode.IsEditing)
            {
                return false;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            // BeginEdit needs LabelEdit to be true. A handled F2 skips base.OnKeyUp, so KeyUp
            // subscribers never see it.
            if (this.LabelEdit && this.LabelEditOnF2 && e.KeyCode == System.Windows.Forms.Keys.F2 && this.SelectedNode != null)
            {
                this.SelectedNode.BeginEdit();
            }
            else
            {
                base.OnKeyUp(e);
            }        
        }
        
        #endregion

        #region Privates

        
        /// <summary>
        /// Worked example: with Indent 19, ItemHeight 16 and a depth-2 node 80 pixels wide, that
        /// node needs 80 + 38 + 16 + 3 = 137. The result is the widest such node, so it is never
        /// below the margin allowance even with no nodes.
        /// </summary>
        private int DetermineMinimumWidthToDisplayAllNodes(TreeNodeCollection nodes, bool includeVisibleNodesOnly, int nodeDepth) {
            int maxWidthToDisplayAllNodes = 0;
            int indent, width;
            foreach (TreeNode node in nodes)
            {
                // With includeVisibleNodesOnly set, a hidden node's children are still checked
                // when it is expanded, since they may be scrolled into view.
                if (!includeVisibleNodesOnly || (includeVisibleNodesOnly && node.IsVisible))
                {
                    indent = nodeDepth * Indent;
                    // 3 is fudge factor.
                    maxWidthToDisplayAllNodes = Math.Max(maxWidthToDisplayAllNodes, node.Bounds.Width + indent + this.ItemHeight + 3);
                }
                if (node.Nodes.Count > 0 && (!includeVisibleNodesOnly || node.IsExpanded))
                {
                    width = this.DetermineMinimumWidthToDisplayAllNodes(node.Nodes, includeVisibleNodesOnly, nodeDepth + 1);
                    maxWidthToDisplayAllNodes = Math.Max(maxWidthToDisplayAllNodes, width);
                }
            }
            // Only the outermost call, at depth 1, adds the margin and the fixed 20-pixel scroll
            // bar allowance. Nested calls pass depth + 1, so the allowance is added once.
            if (nodeDepth == 1) {
                maxWidthToDisplayAllNodes += this.Margin.Horizontal + 1;
                if (VerticalScrollBarVisible) {
                    maxWidthToDisplayAllNodes += 20;
                }
            }
            return maxWidthToDisplayAllNodes;
        }

        #endregion
    }
}
