using System;
using System.Linq;
using System.Windows;

namespace Comms_Editor2
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Defaults are set before parsing so every property exists even with no arguments. If an
        /// option repeats, the last one wins.
        /// </summary>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            this.Properties["ManagerMode"] = false;
            this.Properties["WorkingFolder"] = null;
            this.Properties["ProjectFileName"] = null;
            this.Properties["Title"] = null;
            foreach (string arg in e.Args)
            {
                // Prefixes are case-sensitive; "/wf=" is not recognised and, since it starts with
                // "/", is ignored.
                if (arg.StartsWith("/WF="))//  Working Folder    - If we are forced by SystemManager to use a folder...
                {
                    this.Properties["WorkingFolder"] = arg.Substring(4).Trim('\"');
                }
                else if (arg.StartsWith("/RM="))// Restricted Mode   - If we are launch from within SystemManager...
                {
                    // Only the /RM= prefix matters; any value after it still turns ManagerMode on.
                    this.Properties["ManagerMode"] = true;
                }
                else if (arg.StartsWith("/TITLE=")) //Title ("Name") of project.
                {
                    this.Properties["Title"] = arg.Substring(7).Trim('\"');
                }
                else if (!arg.StartsWith("/")) //Else if there are other args then save these in the ProjectFileName.
                {
                    // Any argument not starting with "/" is taken as the project file; with
                    // several, the last one is kept.
                    this.Properties["ProjectFileName"] = arg;
                }

            }
        }
    }
}
