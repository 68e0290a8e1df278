using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Fenlelio;
using Fenlelio.Settings;
using System.IO;
using SolmeRen.Properties;

namespace SolmeRen
{
    /// <summary>
    /// Moves a device onto a newer template. All work is staged in a temporary Migration folder and
    /// copied over the device folder only after every step succeeds.
    /// </summary>
    static class DeviceMigration
    {
        /// <summary>
        /// Performs all steps required to migrate a device to the version of the device in the
        /// specified template.
        /// </summary>
        /// <param name="deviceFolder"></param>
        /// <param name="deviceNode"></param>
        /// <param name="templateToMigrateTo"></param>
        /// <returns></returns>
        public static bool MigrateDevice(string deviceFolder, XmlNode deviceNode, Fenlelio.SolmeRen.Templates.DeviceTemplateMapping templateToMigrateTo, string projectDirectory)
        {
            bool migrated = false;
            if ((deviceNode != null) && (deviceNode.Name == "FenlelioDevice") && (templateToMigrateTo != null))
            {
                // Staging in a subfolder means a cancelled or failed migration leaves the device's
                // real files untouched.
                string deviceMigrationFolder = Path.Combine(deviceFolder, "Migration");
                Directory.CreateDirectory(deviceMigrationFolder);

                // The steps short-circuit in order: copy the template files, merge the settings
                // (the user can cancel in the dialog), then the 61850 configuration. Any failure
                // skips the copy back and the station update.
                if (CopyFilesForDeviceMigrationToFolder(deviceMigrationFolder, templateToMigrateTo) == true)
                {
                    // Settings comparison
                    // Prompt the user to save the differences        
                    if (MigrateSettings(deviceNode, deviceFolder, deviceMigrationFolder))
                    {
                        // Migrate the 61850 configuration (or remove a previous one)
                        if (MigrateIec61850Configuration(deviceNode, templateToMigrateTo, deviceMigrationFolder, projectDirectory))
                        {
                            // This step must come first: the settings-to-IXD update and the
                            // station update below read the files from the device folder, so they
                            // must see the migrated copies.
                            ProjectFileUtilities.RecursivelyCopyFilesInDirectory(deviceMigrationFolder, deviceFolder);
                            SolmeRenTasks.InternalTasks.TaskUpdateIxdFromSettings.UpdateIxdFileFromSettings(deviceNode, projectDirectory);
                            PerformStationUpdateAfterMigrate(deviceNode, projectDirectory); 
                            migrated = true;
                        }
                    }
                }

                // The staging folder is always deleted, whether or not the migration succeeded. A
                // failed delete is ignored so it cannot hide the result.
                try
                {
                    // Clean up the Migration folder.
                    Directory.Delete(deviceMigrationFolder, true);
                }
                catch
                { }
            }
            return migrated;
        }

        public static bool MigrateIec61850Configuration(XmlNode node, Fenlelio.SolmeRen.Templates.DeviceTemplateMapping deviceTemplateMapping, string deviceMigrationFolder, string projectDirectory)
        {
            bool migrated = false;
            string localDeviceFileName = Path.Combine(deviceMigrationFolder, "device.icd");
            string ixdLocalDeviceName = Path.ChangeExtension(localDeviceFileName, ".ixd");
            string localScdFileName = Path.Combine(deviceMigrationFolder, "Station.scd");
            string fullPathToKpf = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(projectDirectory, node);

            // This branch runs only when the target template supports 61850 and provided a
            // device.icd. Otherwise any earlier 61850 configuration is removed.
            if (deviceTemplateMapping.HasCapabilityByName("IEC 61850") && File.Exists(localDeviceFileName))
            {
                SclFileUtilities.SetTemplateName(localDeviceFileName, deviceTemplateMapping.TemplateName.FullName);
                if (File.Exists(localScdFileName))
                {
                    SclFileUtilities.SetTemplateName(localScdFileName, deviceTemplateMapping.TemplateName.FullName);
                }
                
                string iedName = XmlUtilities.GetXmlAttribute(node, "iedName");

                // If the device hasn't received an IED name, then the SCD file would contain TEMPLATE as the IED name.
                if (iedName == string.Empty)
                {
                    iedName = "TEMPLATE";
                }

                migrated = true;
                // Only bother updating the SCD file if the IED name has changed first before asking for confiuration change approval
                if (iedName != "TEMPLATE")
                {
                    // Each rename must succeed for the migration to count. The &= operator still
                    // runs every rename, and any exception from RenameIedInFile propagates to the
                    // caller.
                    migrated &= SclFileUtilities.RenameIedInFile(localDeviceFileName, "TEMPLATE", iedName);
                    migrated &= SclFileUtilities.RenameIedInFile(ixdLocalDeviceName, "TEMPLATE", iedName);
                    if (File.Exists(localScdFileName))
                    {
                        migrated &= SclFileUtilities.RenameIedInFile(localScdFileName, "TEMPLATE", iedName);
                    }
                }
                // The project node now points at the migrated device.icd, and its iedName is
                // written back. If the name was empty, it becomes "TEMPLATE".
                XmlUtilities.SetXmlAttribute(node, "filePath", "device.icd");
                XmlUtilities.SetXmlAttribute(node, "iedName", iedName);
                // This must be called last to witness the update of the SCD filename attribute above. 
                if (fullPathToKpf != string.Empty)
                {
                    // This runs after the attributes above are updated, so the station record is
                    // flagged for reimport under the final IED name.
                    migrated &= SolmeRen.Station.ClassKpf.UpdateKpfDeviceNeedReimportFlag(fullPathToKpf, iedName, true);
                }
            }
            else
            {
                // Check if a previous device was 61850-capable, and remove its configuration
                RemovePrevious61850ConfigurationFilesIfPresent(node, projectDirectory);
                // The migration wasn't considered a failure as it's not expected for non-61850 devices to have
                // an SCD file that needs updating after a migration.
                migrated = true;
            }

            return migrated;
        }

        /// <summary>
        /// Performs the steps required to update the station configuration after a migration (if necessary)
        /// </summary>
        /// <param name="deviceNode"></param>
        /// <param name="projectDirectory"></param>
        private static void PerformStationUpdateAfterMigrate(XmlNode deviceNode, string projectDirectory)
        {            
            // The name says SCD, but the value is the path to the associated KPF file. An empty
            // string means the device is not part of a station, so nothing is updated.
            string scdFileName = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(projectDirectory, deviceNode);
            if (scdFileName != string.Empty)
            {
                if (SolmeRen.Station.ClassKpf.IsSystemConfiguratorAvailable() == false)
                {
                    // Without the system configurator the station cannot be updated automatically,
                    // so the user is given manual steps and the method returns early.
                    MessageBox.Show("The device has been migrated. However, the SCD file needs updating and reimporting." + Environment.NewLine +
                                    "The following steps need to be performed:" + Environment.NewLine + "\n" + 
                                    "1) Export the device ICD by selecting 'Export ICD' from the task pane." + Environment.NewLine +
                                    "2) Import the ICD into a third party tool." + Environment.NewLine +
                                    "3) Use the ICD to update the SCD in the third party tool." + Environment.NewLine +
                                    "4) Export the updated SCD from the third party tool." + Environment.NewLine +
                                    "5) Import the updated SCD selecting the station and selecting 'Import SCD'." + Environment.NewLine + "\n" +
                                    "This should be done before the device is synchronized, otherwise an outdated" + Environment.NewLine + 
                                    "configuration could be sent to the device.", "Updated SCD Import Required", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                SolmeRen.Station.ClassKpf.PerformStationUpdate(scdFileName);
            }
            
        }

        /// <summary>
        /// Copies the files (firmware, 61850 configuration, etc) that are required for migration to the device-specific Migration folder.
        /// </summary>
        /// <param name="deviceMigrationFolder"></param>
        /// <param name="templateToMigrateTo"></param>
        /// <returns></returns>
        private static bool CopyFilesForDeviceMigrationToFolder(string deviceMigrationFolder, Fenlelio.SolmeRen.Templates.DeviceTemplateMapping templateToMigrateTo)
        {
            bool copied = false;
            DirectoryInfo deviceDirectory = new DirectoryInfo(templateToMigrateTo.DevicePath);
            // The .SettingsTemplate files are copied on their own, before the template's own
            // CopyTo, and overwrite any existing copies. Only the CopyTo result decides success.
            FileInfo[] settingsTemplateFiles = deviceDirectory.GetFiles("*.SettingsTemplate");
            string destinationFileName;
            foreach (FileInfo settingsTemplateFile in settingsTemplateFiles)
            {
                destinationFileName = Path.Combine(deviceMigrationFolder, settingsTemplateFile.Name);
                settingsTemplateFile.CopyTo(destinationFileName, true);
            }
            copied = templateToMigrateTo.CopyTo(templateToMigrateTo.DevicePath, deviceMigrationFolder);

            // Set all files in the directory to have writeable permissions
            foreach (string filename in Directory.GetFiles(deviceMigrationFolder))
            {
                File.SetAttributes(filename, FileAttributes.Normal);        
            }
            return copied;
        }

        /// <summary>
        /// Compares the current settings files with those in the new template folder. In the event of settings files with 
        /// the same name, their settings values are compared and differences logged.
        /// </summary>
        /// <param name="deviceNode"></param>
        /// <param name="deviceMigrationFolder"></param>
        /// <returns></returns>
        private static bool MigrateSettings(XmlNode deviceNode, string deviceFolder, string deviceMigrationFolder)
        {
            // Returns true only when the user saved the merged settings in the comparison dialog.
            // A missing settings file or template shows an error and returns false, which stops
            // the migration.
            bool migrated = false;
            string currentSettingsFile = ProjectFileUtilities.GetExistingRSF3FileOrTemplate(deviceNode, deviceFolder);
            string settingsTemplateFile = GetSettingsTemplateFile(deviceMigrationFolder);
            if (currentSettingsFile == string.Empty)
            {
                string message = string.Format("No settings file exists for the current device in: {0}.", deviceFolder);
                MessageBox.Show(message, "Error Migrating Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (settingsTemplateFile == string.Empty)
            {
                string message = string.Format("No SettingsTemplate file found for the new device in: {0}.", deviceMigrationFolder);
                MessageBox.Show(message, "Error Migrating Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Compare the settings file in the project directory with that in the migration folder
                FormSettingsComparison form = new FormSettingsComparison(settingsTemplateFile, currentSettingsFile, deviceMigrationFolder);
                form.ShowSavePrompt = true;
                form.ShowDialog();
                migrated = form.SettingsFileASaved;
                if (migrated)
                {
                    // log the file differences
                    string migrationLogFileName = Path.Combine(deviceMigrationFolder, "Settings Migration Log " + DateTime.Now.ToString("yyyy-MM-dd HH-mm") + ".txt");
                    File.WriteAllLines(migrationLogFileName, form.SettingsLog);
                }
                form.Dispose();
                 // Remove the settings file from the migration folder as it's no longer needed
                File.Delete(settingsTemplateFile);
            }
            return migrated;           
        }

        private static string GetSettingsTemplateFile(string deviceMigrationFolder)
        {
            string settingsTemplateFile = string.Empty;
            // If there are several matches, the first one returned is used; Directory.GetFiles
            // does not guarantee the order.
            string[] settingsTemplateFiles = Directory.GetFiles(deviceMigrationFolder, "*.SettingsTemplate");
            if (settingsTemplateFiles.Length > 0)
            {
                // There should only be one file in the Migration directory
                settingsTemplateFile = settingsTemplateFiles[0];
            }

            return settingsTemplateFile;
        }

         /// <summary>
        /// If the device node had a 61850 configuration it will be removed.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="projectDirectory"></param>
        private static bool RemovePrevious61850ConfigurationFilesIfPresent(XmlNode node, string projectDirectory)
        {
            // Check if the previous device was a 61850-capable device
            bool removed = false;
            if (ProjectFileUtilities.DeviceSupports61850(node))
            {
                string pathToDevice = ProjectFileUtilities.GetFullDirectoryPath(projectDirectory, node);
                string pathToLocalFile = ProjectFileUtilities.GetFullFilePath(projectDirectory, node);
                string ixdFileNameToDelete = Path.ChangeExtension(pathToLocalFile, ".ixd");
                string fullPathToKpf = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(projectDirectory, node);

                removed |= TryDeleteFile(pathToLocalFile);
                removed |= TryDeleteFile(ixdFileNameToDelete);
                // These are the 61850 artefacts that may sit in the device folder. Each delete is
                // independent, so one failure does not stop the rest.
                removed |= TryDeleteFile(Path.Combine(pathToDevice, "Station.scd"));
                removed |= TryDeleteFile(Path.Combine(pathToDevice, Resources.IpAddressFileName));
                removed |= TryDeleteFile(Path.Combine(pathToDevice, "IEC61850Binary.En100Bin"));
                removed |= TryDeleteFile(Path.Combine(pathToDevice, "IEC61850MapFile.txt"));
                removed |= TryDeleteFile(Path.Combine(pathToDevice, "Outxxxxx.log"));
                removed |= TryDeleteFile(Path.Combine(pathToDevice, "Outxxxxx.map"));

                if (fullPathToKpf != string.Empty)
                {                
                    // This must run before the iedName attribute is removed below, because it
                    // reads that name.
                    removed |= SolmeRen.Station.ClassKpf.RemoveDeviceFromStation(fullPathToKpf, XmlUtilities.GetXmlAttribute(node, "iedName"));  
                }
                removed |= TryDeleteDirectory(Path.Combine(pathToDevice, "LocalStation"));

                // Remove the attributes referencing the 61850 files
                XmlUtilities.RemoveNamedAttribute(node, "filePath");
                XmlUtilities.RemoveNamedAttribute(node, "iedName");
                XmlUtilities.RemoveNamedAttribute(node, "ixdChecksum");
                XmlUtilities.RemoveNamedAttribute(node, "scdChecksum");
                XmlUtilities.RemoveNamedAttribute(node, "kpfChecksum");
                XmlUtilities.RemoveNamedAttribute(node, "station");
                // The last-modified stamp records that the node's attributes changed.
                XmlUtilities.SetLastModifiedAttribute(node, DateTime.Now);
            }
            return removed;
        }

        /// <summary>
        /// Returns false when the file is absent or cannot be deleted. The error is logged, not
        /// thrown.
        /// </summary>
        private static bool TryDeleteFile(string fileName)
        {
            bool removed = false;
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                    removed = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return removed;
        }

        /// <summary>
        /// Deletes the folder and its whole contents. Returns false when the folder is absent or
        /// cannot be deleted.
        /// </summary>
        private static bool TryDeleteDirectory(string directory)
        {
            bool removed = false;
            if (Directory.Exists(directory))
            {
                try
                {
                    Directory.Delete(directory, true);
                    removed = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return removed;
        }
    }
}
