/*
 * A WinForms tree node that wraps a SolmeRenNode built from an XML node. Its image keys and its
 * delete, rename and move permissions are read from that wrapped node.
 */
using System.Windows.Forms;
using System.Xml;
using Fenlelio;

namespace SolmeRen
{
	class XmlTreeNode : TreeNode, ISolmeRenNode
	{
		private SolmeRenNode _solmeRenNode;

		public XmlNode XmlNode
		{
			get { return this._solmeRenNode.XmlNode; }
		}

		public SolmeRenNode SolmeRenNode
		{
			get {return this._solmeRenNode;}
		}

		/// <summary>
		/// This setter hides the base property, so setting Text through a plain TreeNode reference
		/// changes only the label and leaves the XML "name" attribute untouched.
		/// </summary>
		public new string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				XmlUtilities.SetXmlAttribute(this.XmlNode, "name", value);
			}
		}

		public bool CanBeDeleted
		{
			get { return this._solmeRenNode.CanBeDeleted; }
		}

		public bool CanBeRenamed
		{
			get { return this._solmeRenNode.CanBeRenamed; }
		}

		public bool CanBeMoved
		{
			get { return this._solmeRenNode.CanBeMoved; }
		}

		public XmlTreeNode(NodeType configNode, XmlNode node,
			SolmeRen.SolmeRenTasks.ITaskPaneItem[] availableTasks)
		{
			this._solmeRenNode = new SolmeRenNode(node, availableTasks);

			this.Name = this._solmeRenNode.NodeType.NodeName;
			this.ImageKey = this._solmeRenNode.NodeType.ImageKey;
			this.SelectedImageKey = this._solmeRenNode.NodeType.ImageKey;
			// Setting the label through the hiding setter writes the same name back to the XML
			// attribute.
			this.Text = XmlUtilities.GetXmlAttribute(this._solmeRenNode.XmlNode, "name");
		}
	}
}
