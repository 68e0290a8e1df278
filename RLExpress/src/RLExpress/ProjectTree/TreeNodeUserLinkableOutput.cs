/*
 * A project-tree node that shows a user-facing name and keeps a reference to the tree node that
 * owns it; both values are fixed at construction.
 */
using System.Windows.Forms;

namespace RLExpress.ProjectTree
{
    public class TreeNodeUserLinkableOutput : TreeNode
    {
        #region MemberVariables
        private string m_UserFriendlyName;
        public string UserFriendlyName { get { return m_UserFriendlyName; } }
        /// <summary>
        /// A separate field from the node's Parent, so placing the node in a tree does not change
        /// it.
        /// </summary>
        private TreeNode m_LogicNodeOwner;
        public TreeNode LogicNodeOwner { get { return m_LogicNodeOwner; } }
        #endregion
        #region Constructors
        public TreeNodeUserLinkableOutput(string UserFriendlyName, TreeNode LogicNodeOwner) : base(UserFriendlyName)
        {
            m_UserFriendlyName = UserFriendlyName;
            m_LogicNodeOwner = LogicNodeOwner;
            this.Text = m_UserFriendlyName;
        }
        #endregion
    }
}
