// TEMPORARY: replaced by issue 7's dialog at merge
using System.Windows.Forms;

namespace Fenlelio.SolmeRen.Templates
{
    public class FormDeviceTemplateSelect : Form
    {
        public FormDeviceTemplateSelect(string templatesDir, string[] features, string capabilitiesDir)
        {
        }

        public DeviceTemplateMapping SelectedDevice
        {
            get { return null; }
        }
    }
}
