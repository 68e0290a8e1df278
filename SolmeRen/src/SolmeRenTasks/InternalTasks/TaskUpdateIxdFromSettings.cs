/*
 * Rewrites a device's .ixd XML file so that its pre-trigger value matches the device settings
 * file. UpdateIxd is the internal task entry point: it runs UpdateIxdFileFromSettings, shows any
 * exception in a message box and always signals task exit. UpdateIxdFileFromSettings loads both
 * files and calls UpdatePreTriggerTime, writing the ixd back only when that step reports a change.
 */
using System;
using System.Xml;
using System.IO;
using Fenlelio;
using System.Windows.Forms;
using Fenlelio.Settings;
using System.Text.RegularExpressions;

namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    static class TaskUpdateIxdFromSettings
    {
        public static void UpdateIxd( ISolmeRenTask task, XmlNode node )
        {
            try
            {
                UpdateIxdFileFromSettings(node, task.Paths.ProjectDirectory);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
            finally
            {
                RunInternalTask internalTask = (RunInternalTask)task;
                internalTask.NotifyTaskExit();
            }
        }

        /// <summary>
        /// Returns false for a null node or when either the ixd file or the settings file is
        /// missing. Returns true without writing when nothing changed; otherwise it returns the
        /// result of the write.
        /// </summary>
        public static bool UpdateIxdFileFromSettings( XmlNode deviceNode, string projectDirectory )
        {
            bool success = false;

            if (deviceNode != null)
            {
                string fileName = ProjectFileUtilities.GetFullFilePath(projectDirectory, deviceNode);
                string ixdFileName = Path.ChangeExtension(fileName, ".ixd");
                string deviceSubDirectory = ProjectFileUtilities.GetFullDirectoryPath(projectDirectory, deviceNode);
                string deviceSettingsFile = ProjectFileUtilities.GetExistingRSF3FileOrTemplate( deviceNode, deviceSubDirectory );

                // From settings

                if (File.Exists(ixdFileName) && File.Exists(deviceSettingsFile))
                {
                    CSettingsFile deviceSettings = new CSettingsFile(deviceSettingsFile, deviceSubDirectory);

                    // IXD File

                    XmlDocument ixdDoc = new XmlDocument();

                    ixdDoc.Load(ixdFileName);

                    XmlNamespaceManager manager = new System.Xml.XmlNamespaceManager(ixdDoc.NameTable);
                    manager.AddNamespace("sip4", "http://www.siemens.com/SCL");
 
                    bool itemChanged = false;

                    itemChanged |= UpdatePreTriggerTime(ixdDoc, manager, deviceSettings);

                    if (itemChanged)
                    {
                        success = XmlUtilities.WriteXmlFile(ixdDoc, ixdFileName);
                    }
                    else
                    {
                        success = true;
                    }
                }
            }

            return success;

        }

        /// <summary>
        /// Returns true only when the value attribute of the first DecPar element was changed. Both
        /// settings must exist and the duration must match a number followed by " Sec"; in any
        /// other case nothing changes.
        /// </summary>
        private static bool UpdatePreTriggerTime(XmlDocument ixdDoc, XmlNamespaceManager manager, CSettingsFile settings)
        {
            bool changed = false;

            CSettingBase preTriggerSetting;
            CSettingBase recordDurationSetting;

            // Pre trigger storage value is a percentage of the storage allocated for this record length
            if( settings.SettingsList.GetSetting("WAVEFORM STORAGE", "Pre-trigger Storage", out preTriggerSetting) &&
                settings.SettingsList.GetSetting("WAVEFORM STORAGE", "Record Duration", out recordDurationSetting))
            {
                // int.Parse throws on a non-numeric display value, and UpdateIxd catches that
                // exception and shows it.
                int percent = int.Parse(preTriggerSetting.GetSettingDisplayValue(0));
                Match match = Regex.Match(recordDurationSetting.GetSettingDisplayValue(0), @"(\d+)( Sec)");

                if (match.Success && match.Groups.Count == 3)
                {
                    int recordTime = int.Parse(match.Groups[1].Value);

                    // calculate percentage
                    int msecs = recordTime * 1000;
                    // Multiplying before dividing keeps precision in integer arithmetic. For
                    // example, a "5 Sec" record at 20 percent gives 5000 * 20 / 100 = 1000.
                    msecs *= percent;
                    msecs /= 100;

                    // Convert to ms period to get to relay cycles.
                    XmlNode preTriggerNode = ixdDoc.SelectSingleNode("//sip4:DecPar", manager);

                    if (preTriggerNode != null)
                    {
                        // Integer division truncates; continuing the example, 1000 / 10 = 100 is
                        // written as "100".
                        int preTrigCycles = msecs / 10;

                        string preTrigString = preTrigCycles.ToString();

                        // The strings are compared so that the file is rewritten only when the
                        // stored value differs.
                        if (preTrigString != XmlUtilities.GetXmlAttribute(preTriggerNode, "value"))
                        {
                            XmlUtilities.SetXmlAttribute(preTriggerNode, "value", preTrigString);
                            changed = true;
                        }
                    }
                }
            }


            return changed;
        }
    }
}
