/*
 * Models two kinds of tree node for a settings comparison view. One marks a setting with no value,
 * shown greyed with an error image. The other shows a group setting's value, labelled by a
 * one-based group number, with an image chosen by setting type. Each node keeps a list of partner
 * nodes, and Clone links the copy, the original and every comparison-capable partner of the
 * original to one another in both directions. RemovePartnerNode unlinks only one side, so callers
 * separating a pair must call it on both nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Fenlelio.Settings
{
    internal class EmptyValueTreeNode: TreeNode, ISettingComparisonTreeNode, ISettingGroupNumber
    {
        #region Public Properties

        public CSettingBase Setting
        {
            get { return _setting; }
            set { _setting = value; }
        }
        private CSettingBase _setting;

        public TreeNode[] PartnerNodes
        {
            // Returns a fresh array, so changing it leaves the partner list untouched.
            get { return _partnerNodes.ToArray(); }
        }
        private List<TreeNode> _partnerNodes = new List<TreeNode>();

        public int GroupNumber
        {
            get { return _groupNumber; }
            set { _groupNumber = value; }
        }
        private int _groupNumber;

        /// <summary>
        /// Hides rather than overrides TreeNode.Checked, so it only applies when the node is used
        /// through this type; such a node can never show as checked.
        /// </summary>
        public new bool Checked
        {
            get { return false; }
            // Ignores the assigned value: each direct child and the node itself are always
            // unchecked.
            set
            {
                foreach (TreeNode node in Nodes)
                {
                    node.Checked = false;
                }
                base.Checked = false;
            }
        }

        #endregion

        #region Constructor

        public EmptyValueTreeNode(CSettingBase setting, int groupNumber)
        {
            _setting = setting;
            _groupNumber = groupNumber;
            // Reads Title and Name from the setting, so a null setting throws here.
            this.Text = setting.Title;
            this.Name = setting.Name;
            this.ForeColor = System.Drawing.SystemColors.GrayText;
            this.SelectedImageKey = this.ImageKey = "Error";
        }

        #endregion

        #region Interface Methods

        public override object Clone()
        {
            var clone = new EmptyValueTreeNode(this.Setting, this.GroupNumber);
            clone.Text = this.Text;
            clone.ForeColor = this.ForeColor;
            clone.BackColor = this.BackColor;
            // Partners that are not ISettingComparisonTreeNode are skipped and are not linked to
            // the clone.
            foreach (var node in _partnerNodes)
            {
                if (node is ISettingComparisonTreeNode)
                {
                    var otherNode = (ISettingComparisonTreeNode)node;

                    otherNode.AddPartnerNode(clone);
                    clone.AddPartnerNode(node);
                }
            }
            // Links the original and the clone both ways after the partner loop, so the clone ends
            // up partnered with the original and with all its comparison-capable partners.
            this.AddPartnerNode(clone);
            clone.AddPartnerNode(this);

            // Children are copied through their own Clone, so child nodes of these types are
            // linked to their originals as well.
            foreach (TreeNode node in Nodes)
            {
                clone.Nodes.Add((TreeNode)node.Clone());
            }
            
            return clone;
        }

        #region ISettingComparisonTreeNode

        public void AddPartnerNode(TreeNode node)
        {
            // Prevents duplicate entries when clones link back to a node that is already a
            // partner.
            if (!_partnerNodes.Contains(node))
            {
                _partnerNodes.Add(node);
            }
        }

        public bool RemovePartnerNode(TreeNode node)
        {
            // Returns false if the node was not a partner, and leaves the other node's list
            // unchanged.
            return _partnerNodes.Remove(node);
        }

        #endregion

        #endregion

    }

    internal class SettingValueTreeNode : TreeNode, ISettingComparisonTreeNode, ISettingGroupNumber
    {
        #region Public Properties

        public CSettingBase Setting
        {
            get { return _setting; }
            set { _setting = value; }
        }
        private CSettingBase _setting;

        public TreeNode[] PartnerNodes
        {
            get { return _partnerNodes.ToArray(); }
        }
        private List<TreeNode> _partnerNodes = new List<TreeNode>();
        
        public int GroupNumber
        {
            get { return _groupNumber; }
            set { _groupNumber = value; }
        }
        private int _groupNumber;
        
        #endregion

        #region Constructor

        public SettingValueTreeNode(CSettingBase setting, int groupNumber)
        {
            _setting = setting;
            _groupNumber = groupNumber;

            // Only group settings are accepted, because the label needs a per-group display value;
            // for example group number 0 gives the text "G1: " followed by that group's value.
            if (setting.IsGroup)
            {
                this.Text = string.Format("G{0}: {1}", (_groupNumber + 1), _setting.GetSettingDisplayValue(groupNumber));
            }
            else
            {
                // Rejects non-group settings before any image is set.
                throw new Exception("Setting is not a group setting.");
            }

            this.SetImageForNode();
        }
        
        #endregion

        #region Interface Methods

        public override object Clone()
        {
            // The constructor rebuilds the text from the setting; it is then overwritten with the
            // current text in case it was changed after construction.
            var clone = new SettingValueTreeNode(this.Setting, this.GroupNumber);
            clone.Text = this.Text;
            clone.ForeColor = this.ForeColor;
            clone.BackColor = this.BackColor;
            foreach (var node in _partnerNodes)
            {
                if (node is ISettingComparisonTreeNode)
                {
                    var otherNode = (ISettingComparisonTreeNode)node;

                    otherNode.AddPartnerNode(clone);
                    clone.AddPartnerNode(node);
                }
            }
            this.AddPartnerNode(clone);
            clone.AddPartnerNode(this);

            foreach (TreeNode node in Nodes)
            {
                clone.Nodes.Add((TreeNode)node.Clone());
            }

            return clone;
        }

        #region ISettingComparisonTreeNode

        public void AddPartnerNode(TreeNode node)
        {
            if (!_partnerNodes.Contains(node))
            {
                _partnerNodes.Add(node);
            }
        }

        public bool RemovePartnerNode(TreeNode node)
        {
            return _partnerNodes.Remove(node);
        }

        #endregion

        #endregion

        private void SetImageForNode()
        {
            if (_setting == null)
            {
                this.ImageKey = "Error";
                return;
            }
            switch (_setting.SettingType)
            {
                // Menus get separate closed and open images so selection shows an opened folder;
                // every other type uses one image for both states.
                case "Menu":
                    this.ImageKey = "FolderClosed";
                    this.SelectedImageKey = "FolderOpen";
                    break;

                case "Bitfield":
                    this.SelectedImageKey = this.ImageKey = "Bitfield";
                    break;

                case "Password":
                    this.SelectedImageKey = this.ImageKey = "Password"; 
                    break;

                case "String":
                    this.SelectedImageKey = this.ImageKey = "String";
                    break;

                // Any type not matched above, including an unexpected one, falls back to the
                // "Simple" image.
                default:
                    this.SelectedImageKey = this.ImageKey = "Simple";
                    break;
            }
        }
    }
}
