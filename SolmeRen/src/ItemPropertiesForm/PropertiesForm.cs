using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Fenlelio;

namespace SolmeRen.ItemPropertiesForm
{
    /// <summary>
    /// The properties dialog of a project item: a tab for each page the item needs. OK applies the
    /// changes of every page and closes only when all of them were applied.
    /// </summary>
    public class PropertiesForm : Form
    {
        private TabControl tabControl = new TabControl();

        public PropertiesForm(XmlNode node, SolmeRenPaths solmeRenPaths, bool isSystemConfiguratorOpenForItem)
        {
            Text = XmlUtilities.GetXmlAttribute(node, "name") + " Properties";
            ClientSize = new Size(660, 450);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            tabControl.SetBounds(8, 8, 644, 400);
            Button buttonOk = new Button { Text = "OK", Bounds = new Rectangle(496, 416, 75, 23) };
            Button buttonCancel = new Button { Text = "Cancel", Bounds = new Rectangle(577, 416, 75, 23), DialogResult = DialogResult.Cancel };
            buttonOk.Click += buttonOk_Click;
            Controls.AddRange(new Control[] { tabControl, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;

            if (Iec61850Properties.IsTabRequired(node))
            {
                new Iec61850Properties(node, solmeRenPaths, isSystemConfiguratorOpenForItem).AddTabPageToTabControl(tabControl);
            }
            if (StationProperties.IsTabRequired(node))
            {
                new StationProperties(node, solmeRenPaths, isSystemConfiguratorOpenForItem).AddTabPageToTabControl(tabControl);
            }
        }

        /// <summary>
        /// An item with no page of properties has nothing to show.
        /// </summary>
        public static bool HasProperties(XmlNode node)
        {
            return Iec61850Properties.IsTabRequired(node) || StationProperties.IsTabRequired(node);
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            bool applied = true;
            foreach (TabPage tabPage in tabControl.TabPages)
            {
                applied &= ((PropertiesTabControls)tabPage.Controls[0]).ApplyChanges();
            }
            if (applied)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
