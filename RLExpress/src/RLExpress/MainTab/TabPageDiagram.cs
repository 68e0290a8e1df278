/*
 * Embeds a tree node's diagram window, which is a Form, inside a tab page. The constructor makes
 * the form a borderless child that fills the tab, and the tab caption starts as the diagram name.
 * Setting DiagramName updates both the node and the window text.
 */
using System.Windows.Forms;

using RLExpress;
using RLExpress.ProjectTree;
using Fenlelio.Controls;
using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;
using Fenlelio.BrariVik.Global;
using Fenlelio;
using Fenlelio.LogicTemplateFile;

namespace RLExpress.MainTab
{
	public class TabPageDiagram : TabPage
	{
		private TreeNodeLogicDiagram m_DiagramNode = null;

		public TreeNodeLogicDiagram DiagramNode
		{
			get { return m_DiagramNode; }
		}
		public FormBrariVikExpress DiagramWindow
		{
			get { return m_DiagramNode.DiagramWindow; }
		}

		public string DiagramName
		{
			get { return this.DiagramNode.DiagramName; }
			set
			{
				this.DiagramNode.DiagramName = value;
				this.DiagramWindow.Text = value;
			}
		}

		public TabPageDiagram(TreeNodeLogicDiagram DiagramNode) : base(DiagramNode.DiagramName)
		{
			m_DiagramNode = DiagramNode;
			
			// WinForms refuses to add a Form to another control's Controls while TopLevel is true,
			// so this must be set before the Controls.Add call below.
			m_DiagramNode.DiagramWindow.TopLevel = false;
			m_DiagramNode.DiagramWindow.FormBorderStyle = FormBorderStyle.None;
			m_DiagramNode.DiagramWindow.Dock = DockStyle.Fill;
			m_DiagramNode.DiagramWindow.Visible = true;

			this.Controls.Add(m_DiagramNode.DiagramWindow);

		}
	}
}
