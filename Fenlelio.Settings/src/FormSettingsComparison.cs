/*
 * Opens two settings files, compares them with CompareSettings, and shows each in a tree whose
 * nodes are linked to their matches in the other tree. FillTrees builds both trees into one map
 * from setting to node, links matched nodes, and colours the nodes that differ or have no match.
 * It runs again after each copy so the trees show A's new values. Copying writes B's values into
 * A's settings in memory and extends the log; only Save, or Yes at the closing prompt, writes A to
 * disk. Selecting a node selects its partner in the other tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Fenlelio.Settings
{
    /// <summary>
    /// Shows two settings files side by side in trees that scroll together: file A (the one that
    /// can be saved, in the working folder) on the left, file B on the right, each setting with its
    /// value or its values per group. Values that differ between matching settings are red,
    /// settings only one file holds are grey. Copy Values takes the values of B's settings into
    /// the matching settings of A; Save writes A into the working folder.
    /// </summary>
    public class FormSettingsComparison : Form
    {
        /// <summary>
        /// Loaded with the caller's working folder, which is where Save writes Groups.rsf3.
        /// </summary>
        private CSettingsFile _fileA;
        /// <summary>
        /// Loaded with its own folder as working folder; this file is never saved.
        /// </summary>
        private CSettingsFile _fileB;
        private CompareSettings _comparison;
        /// <summary>
        /// Starts with the comparison log; CopyValues adds the lines it logs.
        /// </summary>
        private List<string> _log = new List<string>();

        private SynchronizedTreeView _treeA = new SynchronizedTreeView();
        private SynchronizedTreeView _treeB = new SynchronizedTreeView();
        private Button _buttonCopy = new Button();
        private Button _buttonSave = new Button();
        private Button _buttonClose = new Button();

        /// <summary>
        /// When set, closing the form before A is saved asks whether to save it.
        /// </summary>
        public bool ShowSavePrompt { get; set; }

        /// <summary>
        /// Set by SaveFileA, whether from the button or from the closing prompt. Nothing in the
        /// form clears it, so later copies do not bring the prompt back.
        /// </summary>
        public bool SettingsFileASaved { get; private set; }

        /// <summary>
        /// The comparison of the two files, then each value copied into A.
        /// </summary>
        public string[] SettingsLog
        {
            get { return _log.ToArray(); }
        }

        public FormSettingsComparison(string settingsFileA, string settingsFileB, string workingFolder)
        {
            _fileA = new CSettingsFile(settingsFileA, workingFolder);
            _fileB = new CSettingsFile(settingsFileB, Path.GetDirectoryName(Path.GetFullPath(settingsFileB)));
            // B's settings are the source of the values, A's the destination.
            _comparison = new CompareSettings(_fileB, _fileA);
            // Compare runs once here; CopyValues and FillTrees reuse its matches.
            _comparison.Compare();
            _log.AddRange(_comparison.Log);

            Text = "Settings Comparison";
            ClientSize = new Size(720, 480);
            StartPosition = FormStartPosition.CenterParent;
            ImageList images = new ImageList();
            images.Images.Add("Error", Properties.Resources.Error_16);
            images.Images.Add("FolderClosed", Properties.Resources.Folder_Closed_16);
            images.Images.Add("FolderOpen", Properties.Resources.Folder_Open_16);
            images.Images.Add("Bitfield", Properties.Resources.Bitfield_16);
            images.Images.Add("Password", Properties.Resources.Password_16);
            images.Images.Add("String", Properties.Resources.String_16);
            images.Images.Add("Simple", Properties.Resources.Simple_Setting_16);

            Label labelA = new Label { Text = "A: " + settingsFileA, AutoEllipsis = true, Bounds = new Rectangle(12, 8, 342, 16), Anchor = AnchorStyles.Top | AnchorStyles.Left };
            Label labelB = new Label { Text = "B: " + settingsFileB, AutoEllipsis = true, Bounds = new Rectangle(366, 8, 342, 16), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            _treeA.SetBounds(12, 28, 342, 404);
            _treeB.SetBounds(366, 28, 342, 404);
            _treeA.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            _treeB.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            // Both trees share one image list.
            _treeA.ImageList = _treeB.ImageList = images;
            // Keeps the selection visible in the tree without focus, so the selected pair shows in
            // both trees.
            _treeA.HideSelection = _treeB.HideSelection = false;
            // Partnering each way lets either tree drive the other.
            _treeA.AddPartnerControl(_treeB);
            _treeB.AddPartnerControl(_treeA);
            _treeA.AfterSelect += tree_AfterSelect;
            _treeB.AfterSelect += tree_AfterSelect;

            _buttonCopy.Text = "Copy Values";
            _buttonCopy.Image = Properties.Resources.Icon_Save_16;
            _buttonCopy.SetBounds(390, 444, 100, 24);
            _buttonSave.Text = "Save";
            _buttonSave.Image = Properties.Resources.Icon_Save_16;
            _buttonSave.SetBounds(500, 444, 100, 24);
            _buttonClose.Text = "Close";
            _buttonClose.Image = Properties.Resources.Icon_Exit_16;
            _buttonClose.SetBounds(610, 444, 100, 24);
            _buttonClose.DialogResult = DialogResult.Cancel;
            foreach (Button button in new[] { _buttonCopy, _buttonSave, _buttonClose })
            {
                button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                button.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            // Copy and Save leave the form open; only Close or the window's close box closes it.
            _buttonCopy.Click += delegate { CopyValues(); };
            _buttonSave.Click += delegate { SaveFileA(); };
            // Escape closes the form through the Close button.
            CancelButton = _buttonClose;

            Controls.AddRange(new Control[] { labelA, labelB, _treeA, _treeB, _buttonCopy, _buttonSave, _buttonClose });
            FillTrees();
        }

        private void FillTrees()
        {
            // One map holds the nodes of both trees. The keys are each file's own setting objects,
            // so entries from the two files do not clash.
            Dictionary<CSettingBase, TreeNode> nodes = new Dictionary<CSettingBase, TreeNode>();
            FillTree(_treeA, _fileA, nodes);
            FillTree(_treeB, _fileB, nodes);

            foreach (SettingMatch match in _comparison.Matches)
            {
                // The comparison was built with B as its file A, so FileASetting lives in tree B
                // and FileBSetting in tree A.
                SettingTreeNode nodeB = (SettingTreeNode)nodes[match.FileASetting];
                SettingTreeNode nodeA = (SettingTreeNode)nodes[match.FileBSetting];
                nodeA.AddPartnerNode(nodeB);
                nodeB.AddPartnerNode(nodeA);
                // Menus are never marked. A grouped setting turns red when the text of any group
                // differs, and MarkDifferentValues also colours those group nodes. A common
                // setting turns red when its node text, title and value, differs.
                if (match.FileBSetting is SettingTypes.CSettingMenu ? false : match.FileBSetting.IsGroup ? MarkDifferentValues(nodeA, nodeB) : nodeA.Text != nodeB.Text)
                {
                    nodeA.ForeColor = nodeB.ForeColor = Color.Red;
                }
            }
            // Settings with no match in the other file are greyed.
            foreach (CSettingBase setting in _comparison.NonMatchesFileA)
            {
                nodes[setting].ForeColor = SystemColors.GrayText;
            }
            foreach (CSettingBase setting in _comparison.NonMatchesFileB)
            {
                nodes[setting].ForeColor = SystemColors.GrayText;
            }
            _treeA.ExpandAll();
            _treeB.ExpandAll();
        }

        /// <summary>
        /// A setting that has a value per group gets a node per group; a common one shows its
        /// value after its title. Settings of a menu are placed under it.
        /// </summary>
        private static void FillTree(TreeView tree, CSettingsFile file, Dictionary<CSettingBase, TreeNode> nodes)
        {
            tree.BeginUpdate();
            // Clearing the tree lets CopyValues rebuild it from scratch.
            tree.Nodes.Clear();
            foreach (CSettingBase setting in file.SettingsList)
            {
                SettingTreeNode node = new SettingTreeNode(setting);
                if (setting.IsGroup)
                {
                    // Group nodes are added from 0 to NumGroups - 1, so a child node's index
                    // equals its group.
                    for (int group = 0; group < file.NumGroups; group++)
                    {
                        node.Nodes.Add(new SettingValueTreeNode(setting, group));
                    }
                }
                else if (!(setting is SettingTypes.CSettingMenu))
                {
                    node.Text = setting.Title + ": " + setting.GetSettingDisplayValue(0);
                }
                TreeNode parent;
                (setting.ParentMenu != null && nodes.TryGetValue(setting.ParentMenu, out parent) ? parent.Nodes : tree.Nodes).Add(node);
                // Added to the map after it is placed, so later settings can find it as their
                // parent.
                nodes[setting] = node;
            }
            tree.EndUpdate();
        }

        private static bool MarkDifferentValues(TreeNode nodeA, TreeNode nodeB)
        {
            bool differs = false;
            // Only the groups both nodes have are compared: with 4 groups in A and 2 in B, groups
            // 0 and 1.
            for (int group = 0; group < nodeA.Nodes.Count && group < nodeB.Nodes.Count; group++)
            {
                if (nodeA.Nodes[group].Text != nodeB.Nodes[group].Text)
                {
                    nodeA.Nodes[group].ForeColor = nodeB.Nodes[group].ForeColor = Color.Red;
                    differs = true;
                }
            }
            return differs;
        }

        private void CopyValues()
        {
            StringBuilder logText = new StringBuilder();
            foreach (SettingMatch match in _comparison.Matches)
            {
                // A common setting holds one value, for every group.
                int groups = match.FileBSetting.IsGroup ? Math.Min(_fileA.NumGroups, _fileB.NumGroups) : 1;
                // For a grouped setting with 8 groups in A and 4 in B, groups 0 to 3 are copied.
                for (int group = 0; group < groups; group++)
                {
                    // The values change only in memory; A stays unsaved until Save.
                    CompareSettings.ApplyNewSettingValue(logText, group, match.FileBSetting, match.FileASetting);
                }
            }
            // Empty lines are dropped as the text is split into log entries.
            _log.AddRange(logText.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            // Rebuilding the trees shows A's new values and colours the differences again.
            FillTrees();
        }

        private void SaveFileA()
        {
            // Writes Groups.rsf3 into A's working folder.
            _fileA.SaveFiles();
            SettingsFileASaved = true;
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SettingTreeNode node = e.Node as SettingTreeNode;
            // The check stops the two handlers from selecting back and forth. Selecting a node
            // selects its first partner, whose AfterSelect then finds this node already selected
            // and stops. Nodes that are not SettingTreeNode, or that have no partner, are left
            // alone.
            if (node != null && node.PartnerNodes.Length > 0 && node.PartnerNodes[0].TreeView.SelectedNode != node.PartnerNodes[0])
            {
                node.PartnerNodes[0].TreeView.SelectedNode = node.PartnerNodes[0];
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // With the prompt enabled and A unsaved, Yes saves before closing and No closes
            // without saving; the close is never cancelled here.
            if (ShowSavePrompt && !SettingsFileASaved &&
                MessageBox.Show("Save the changes to the settings?", "Save Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                SaveFileA();
            }
            base.OnFormClosing(e);
        }
    }
}
