using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Fenlelio;
using Fenlelio.Comms.Utils;

namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    /// <summary>
    /// Internal task that edits the comms settings file in the device folder, starting from
    /// defaults when no file exists.
    /// </summary>
    static class TaskCommsSettings
    {
        /// <summary>
        /// Show the Comm Settings adjustment form to allow the user to edit comms settings
        /// </summary>
        /// <param name="node">The node to load the comm setting file from</param>
        public static void ShowCommsSettingsForm(ISolmeRenTask task, XmlNode node)
        {
            try
            {
                string deviceSubDirectory = ProjectFileUtilities.GetFullDirectoryPath(task.Paths.ProjectDirectory, node);

                // check for cyteno comm settings file
                string commsSettingsFilePath = Path.Combine(deviceSubDirectory, Properties.Resources.CommsSettingsFile);
                RelayCommsSettings cs = RelayCommsSettings.LoadSerialSettingsXmlOrNull(commsSettingsFilePath);

                if (cs == null)
                {
                    cs = new RelayCommsSettings();
                }

                // Check if the comm task has udp comms settings that are out of date
                if (ProjectFileUtilities.DeviceSupports61850(node))
                {
                    // Is UDP used for this device? It doesn't matter if it already has udp settings. User may want to click okay and
                    // update the file. 
                    string IedName = XmlUtilities.GetXmlAttribute(node, "iedName");
                    string scdFileName = ProjectFileUtilities.GetFullPathToAssociatedScdFile(task.Paths.ProjectDirectory, node);

                    if (File.Exists(scdFileName))
                    {
                        // For IEC 61850 devices the IP address from the station SCD file always
                        // replaces the saved one, so the form shows the SCD value.
                        cs.UdpSettings.DeviceIPAddress = SclFileUtilities.GetIpAddressFromSclFile(scdFileName, IedName);
                    }
                }

                CommsFormOptions options = new CommsFormOptions();

                options.AllowSetIpOverride = false;
                
                FormCommsSettings commsSettingsForm = new FormCommsSettings(cs, options);

                commsSettingsForm.StartPosition = FormStartPosition.CenterParent;

                // show and save settings
                if (commsSettingsForm.ShowDialog() == DialogResult.OK)
                {
                    RelayCommsSettings.SaveSerialSettingsXml(commsSettingsForm.CommsSettings, commsSettingsFilePath);
                }
            }
            catch (Exception exception)
            {
                // Any load, save or edit failure is only shown to the user; the task still ends
                // through the finally block.
                MessageBox.Show(exception.Message);
                // error loading/saving/editing comms settings()
                // Cyteno Manager can't do anything about it
            }
            finally
            {
                // The finally block always signals task exit so the task manager drops the task,
                // even after an error.
                RunInternalTask internalTask = (RunInternalTask)task;
                internalTask.NotifyTaskExit();
            }
        }
    }
}
