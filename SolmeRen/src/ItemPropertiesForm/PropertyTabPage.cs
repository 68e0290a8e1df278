using System.Windows.Forms;

namespace SolmeRen.ItemPropertiesForm
{
    /// <summary>
    /// A properties dialog's tab holding one page of properties, named after the page.
    /// </summary>
    public class PropertyTabPage : TabPage
    {
        public PropertyTabPage(PropertiesTabControls propertiesTabControls)
        {
            Text = propertiesTabControls.Text;
            propertiesTabControls.Dock = DockStyle.Fill;
            Controls.Add(propertiesTabControls);
        }
    }
}
