/*
 * Wraps a setting in a tree node whose text, name and icon come from that setting, and keeps a
 * list of partner nodes. AddPartnerNode keeps the list free of duplicates. Clone is where links
 * become two-way: it joins the copy to the original and to each of the original's partners. The
 * image keys chosen in SetImageForNode must exist in the owning TreeView's ImageList for an icon
 * to show.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Fenlelio.Settings {
    internal class SettingTreeNode : TreeNode, ISettingComparisonTreeNode {
        #region private variables
        CSettingBase _setting;
        List<TreeNode> _partnerNodes = new List<TreeNode>();
        #endregion

        #region Public Property
        public CSettingBase Setting {
            get {
                return _setting;
            }
            set {
                _setting = value;
            }
        }

        /// <summary>
        /// Returns a copy, so changing the array does not alter the partner list; use
        /// AddPartnerNode or RemovePartnerNode instead.
        /// </summary>
        public TreeNode[] PartnerNodes {
            get {
                return _partnerNodes.ToArray();
            }
        }


        #endregion

        #region Constructor
        public SettingTreeNode(CSettingBase setting)
            : base() {
            _setting = setting;
            base.Text = setting.Title;
            Name = setting.Name;
            SetImageForNode();
        }
        #endregion
        /// <summary>
        /// Clone the node complete with sub nodes and partner nodes.
        /// </summary>

        public override object Clone() {
            // The constructor sets Text from the setting's Title, so copying Text afterwards keeps
            // any text changed on this node.
            SettingTreeNode node = new SettingTreeNode(Setting);
            node.Text = Text;
            node.ForeColor = ForeColor;
            node.BackColor = BackColor;

            // Each partner that implements the interface is linked both ways with the clone, and
            // other partners are not carried over. Example: original A with partner B gives clone
            // C; afterwards B lists A and C, and C lists B and A.
            foreach (TreeNode partner in _partnerNodes) {
                if (partner is ISettingComparisonTreeNode) {
                    ((ISettingComparisonTreeNode)partner).AddPartnerNode(node);
                    node.AddPartnerNode(partner);
                }
            }
            AddPartnerNode(node);
            node.AddPartnerNode(this);

            // Children are cloned through their own Clone, so SettingTreeNode children are linked
            // to their copies the same way, recursively.
            foreach (TreeNode subnode in Nodes) {
                node.Nodes.Add((TreeNode)subnode.Clone());
            }
            return node;
        }

        public void AddPartnerNode(TreeNode node) {
            // Adding an existing link is ignored, so the repeated two-way linking in Clone cannot
            // create duplicates.
            if (!_partnerNodes.Contains(node)) {
                _partnerNodes.Add(node);
            }
        }

        public bool RemovePartnerNode(TreeNode node) {
            // Removes only this side of the link; the partner still lists this node.
            return _partnerNodes.Remove(node);
        }

        private void SetImageForNode() {
            if (_setting == null) {
                ImageKey = "Error";
                return;
            }

            // Menu nodes swap between closed and open folder icons on selection, while every other
            // type shows one icon in both states. Unknown types fall back to Simple.
            switch (_setting.SettingType) {
                case "Menu":
                    ImageKey = "FolderClosed";
                    SelectedImageKey = "FolderOpen";
                    break;
                case "Bitfield":
                    SelectedImageKey = ImageKey = "Bitfield";
                    break;
                case "Password":
                    SelectedImageKey = ImageKey = "Password";
                    break;
                case "String":
                    SelectedImageKey = ImageKey = "String";
                    break;
                default:
                    SelectedImageKey = ImageKey = "Simple";
                    break;
            }
        }
    }
}
