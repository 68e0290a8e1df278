/*
 * Builds the dialog in code, loads every template under the templates folder, and keeps those
 * having any of the given features in a tree of product, version and device nodes. Selecting a
 * device node sets SelectedDevice and enables OK. A double-click on any node closes the dialog
 * with OK, but only while a device is selected.
 */
using System;
using System.Windows.Forms;

namespace Fenlelio.SolmeRen.Templates
{
    /// <summary>
    /// Lists the device templates under a template folder, by product and version, that have any
    /// of the given features (capability names). OK is allowed once a device is selected.
    /// </summary>
    public class FormDeviceTemplateSelect : Form
    {
        private TreeView TreeTemplates = new TreeView();
        private Button ButtonOK = new Button();
        private Button ButtonCancel = new Button();

        private DeviceTemplateMapping m_SelectedDevice = null;
        public DeviceTemplateMapping SelectedDevice
        {
            get { return m_SelectedDevice; }
        }

        public FormDeviceTemplateSelect(string TemplatesDirectory, string[] Features, string CapabilitiesDirectory)
        {
            Text = "Select Device";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 330);

            TreeTemplates.SetBounds(12, 12, 296, 277);
            TreeTemplates.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                // Product and version nodes are not device nodes, so selecting one clears the
                // selection and disables OK again.
                m_SelectedDevice = e.Node is TreeNodeDevice ? ((TreeNodeDevice)e.Node).Template : null;
                ButtonOK.Enabled = m_SelectedDevice != null;
            };
            TreeTemplates.NodeMouseDoubleClick += delegate { if (SelectedDevice != null) DialogResult = DialogResult.OK; };

            ButtonOK.SetBounds(152, 295, 75, 23);
            ButtonOK.Text = "OK";
            ButtonOK.DialogResult = DialogResult.OK;
            ButtonOK.Enabled = false;
            ButtonCancel.SetBounds(233, 295, 75, 23);
            ButtonCancel.Text = "Cancel";
            ButtonCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { TreeTemplates, ButtonOK, ButtonCancel });
            AcceptButton = ButtonOK;
            CancelButton = ButtonCancel;

            foreach (DeviceTemplateMapping Template in new DeviceTemplatesMapping(TemplatesDirectory, CapabilitiesDirectory).TemplateList)
            {
                // A template is kept when any feature name is one of its capabilities; an empty
                // Features array keeps none.
                if (Array.Exists(Features, Template.HasCapabilityByName))
                {
                    // Nodes[key] returns null for a missing key, so each product and version node
                    // is added once, keyed by its own text; two templates of one product and
                    // version share both nodes.
                    TreeNode Product = TreeTemplates.Nodes[Template.TemplateName.ProductName] ?? TreeTemplates.Nodes.Add(Template.TemplateName.ProductName, Template.TemplateName.ProductName);
                    TreeNode Version = Product.Nodes[Template.TemplateName.Version] ?? Product.Nodes.Add(Template.TemplateName.Version, Template.TemplateName.Version);
                    Version.Nodes.Add(new TreeNodeDevice(Template));
                }
            }

            // Expanded so that every device node is visible at once.
            TreeTemplates.ExpandAll();
        }
    }
}
