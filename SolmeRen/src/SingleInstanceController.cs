/*
 * Runs the application as a single instance. The first launch builds ToolboxForm from its
 * command-line arguments. A later launch hands its arguments to that running form instead of
 * opening a second window.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.CompilerServices;

namespace SolmeRen
{
    internal class SingleInstanceController : WindowsFormsApplicationBase
    {
        public SingleInstanceController()
        {
            IsSingleInstance = true;
            StartupNextInstance += new StartupNextInstanceEventHandler(this_StartupNextInstance);
        }
        protected override void OnCreateMainForm()
        {
            List<string> commandLine = new List<string>();
            foreach (string s in CommandLineArgs)
            {
                commandLine.Add(s);
            }
            MainForm = new ToolboxForm(commandLine.ToArray());

        }
        private void this_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            // A later launch with exactly one argument has it loaded as a project file and the
            // window brought forward; any other argument count is ignored.
            if (e.CommandLine.Count == 1)
            {
                string projectFileName = e.CommandLine[0];
                ((ToolboxForm)MainForm).LoadSolmeRenProject(projectFileName);
                MainForm.BringToFront();
            }
        }
    }
}
