/*
 * Tree node that carries a DeviceTemplateMapping. It shows the variant as its text and uses the
 * full template name as its node key.
 */
using System.Windows.Forms;

namespace Fenlelio.SolmeRen.Templates
{
    internal class TreeNodeDevice : TreeNode
    {
        private DeviceTemplateMapping m_Template;

        public DeviceTemplateMapping Template
        {
            get { return m_Template; }
        }

        public TreeNodeDevice(DeviceTemplateMapping Template)
        {
            m_Template = Template;
            Text = m_Template.TemplateName.Variant;
            Name = m_Template.TemplateName.FullName;
            // The same image is used for the selected and unselected states.
            ImageIndex = SelectedImageIndex = 1;

            try
            {
                // If the font cannot be created, the error is logged and the node keeps its
                // default font.
                NodeFont = new System.Drawing.Font("Courier New", 8);
            }
            catch (System.Exception ex)
            {
                System.Console.Error.WriteLine("Error: Failed to set font for device template tree:");
                System.Console.Error.WriteLine(ex.Message);
            }
        }
    }
}
