/*
 * Plain tree node whose text is the given folder name.
 */
using System.Windows.Forms;

namespace Fenlelio.SolmeRen.DeviceSync
{
    class FolderTreeNode : TreeNode
    {
        public FolderTreeNode( string FolderName )
            : base()
        {
            this.Text = FolderName;
        }
    }
}
