using System.Windows.Forms;
using System.Xml;

namespace SolmeRen.ItemPropertiesForm
{
	[System.ComponentModel.DesignTimeVisible(true)]
	public partial class PropertiesTabControls : System.Windows.Forms.UserControl
	{
		public PropertiesTabControls()
		{
			//
			// This call is required by the Windows Form Designer.
			//
			InitializeComponent();
		}

		public PropertiesTabControls(XmlNode node, SolmeRenPaths solmeRenPaths)
		{
			_node = node;
			// solmeRenPaths must not be null; only its project directory is kept.
			_projectDirectory = solmeRenPaths.ProjectDirectory;
		}

		public static bool IsTabRequired(XmlNode node)
		{
			// Static, so derived pages can hide this check but not override it.
			return true;
		}

		public virtual TabPage AddTabPageToTabControl(TabControl tabControl)
		{
			PropertyTabPage tabPage = new PropertyTabPage(this);
			tabControl.TabPages.Add(tabPage);
			return tabPage;
		}

		public virtual bool ApplyChanges()
		{
			// Returning true accepts the page's edits.
			return true;
		}
	}
}
