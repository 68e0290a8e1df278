/*
 * Tree node for a system input or output signal. It stores the system name, the friendly name
 * shown as the node text, and the direction, and it uses one image key for both the selected and
 * unselected states.
 */
using System;
using System.Windows.Forms;

using Fenlelio.LogicProjectFile;
using Fenlelio.BrariVik.Global;

namespace RLExpress.ProjectTree
{
	internal class TreeNodeSystemIO : TreeNode, ICloneable
	{
		private string m_SystemName;
		private string m_FriendlyName;
		private eSystemType m_Type;

		public string SystemName
		{
			get { return m_SystemName;}
		}

		public string FriendlyName
		{
			get { return m_FriendlyName;}
		}

		public eSystemType Type
		{
			get { return m_Type; }
		}

		public TreeNodeSystemIO(string SystemName, string FriendlyName, eSystemType Type, string NewImageKey)
		{
			m_SystemName = SystemName;
			m_FriendlyName = FriendlyName;
			this.Text = FriendlyName;
			m_Type = Type;
			this.ImageKey = this.SelectedImageKey = NewImageKey;
		}

		#region ICloneable Members
		public override object Clone()
		{
			// The clone is built only from the four stored values, so child nodes, Tag and other
			// TreeNode state are not carried over.
			TreeNodeSystemIO NewClone = new TreeNodeSystemIO(this.SystemName, this.FriendlyName, this.Type, this.ImageKey);

			return NewClone;
		}
		#endregion

		public enum eSystemType {input, output};
	}
}
