/*
 * Contracts for tree nodes that hold a setting and link to partner nodes, plus a group-number
 * accessor.
 */
using System.Windows.Forms;

namespace Fenlelio.Settings {
    internal interface ISettingComparisonTreeNode {
        CSettingBase Setting { get; }

        TreeNode[] PartnerNodes { get; }
        void AddPartnerNode(TreeNode node);
        bool RemovePartnerNode(TreeNode node);
    }
    internal interface ISettingGroupNumber {
        int GroupNumber { get; }
    }
}
